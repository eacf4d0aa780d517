/*
 * Configures a gateway project with a Modbus slave side (mInternal) and an FJ side (mExternal)
 * whose object lists, MbsObjects and FjObjects, run in parallel and are paired by index and
 * ConfigID. Signals come from fixed tables: a general block first, then one outdoor or indoor
 * block per enabled unit, with addresses computed from unit position or taken from AddressesStorer
 * in CUSTOM mode. Form events for unit edits, consumption settings, address mode and slave number
 * regenerate or patch both lists, rebuild the slave list and then raise the grid and save events.
 * Before binary export, PreXBLActions builds enabled-only copies, sorts them by address and
 * rewrites their cross-references so the XBL node builders can run. UpdateSignalsMutex keeps full
 * regeneration and grid population from running at the same time.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Enums;
using QuameTix.Protocols;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Properties;
using QuameTix.Forms;
using QuameTix.JalvirixUtils;
using SelroTor;

#endregion

namespace QuameTix.Projects
{
    public class IntesisProjectMbsFj_RT : IntesisProject
    {
        #region Variables
        /// <summary>
        /// Three separate index spaces follow: general signals 0 to 16, outdoor signals 0 to 3 and
        /// indoor signals 0 to 34. The same number therefore means a different signal in each
        /// space, and every lookup below picks the space by checking which unit indexes are -1.
        /// </summary>
        private const int SIG_MBS_FJ_ALL_GATEWAYES = 0;
        private const int SIG_MBS_FJ_ALL_S_ERROR = 1;
        private const int SIG_MBS_FJ_ALL_S_ERRORCODE = 2;
        private const int SIG_MBS_FJ_ALL_C_ON = 3;
        private const int SIG_MBS_FJ_ALL_C_OFF = 4;
        private const int SIG_MBS_FJ_ALL_C_MODE_AUTO = 5;
        private const int SIG_MBS_FJ_ALL_C_MODE_HEAT = 6;
        private const int SIG_MBS_FJ_ALL_C_MODE_DRY = 7;
        private const int SIG_MBS_FJ_ALL_C_MODE_FAN = 8;
        private const int SIG_MBS_FJ_ALL_C_MODE_COOL = 9;
        private const int SIG_MBS_FJ_ALL_C_FANSPEED_AUTO = 10;
        private const int SIG_MBS_FJ_ALL_C_FANSPEED_QUIET = 11;
        private const int SIG_MBS_FJ_ALL_C_FANSPEED_LOW = 12;
        private const int SIG_MBS_FJ_ALL_C_FANSPEED_MEDLOW = 13;
        private const int SIG_MBS_FJ_ALL_C_FANSPEED_MEDHIGH = 14;
        private const int SIG_MBS_FJ_ALL_C_FANSPEED_HIGH = 15;
        private const int SIG_MBS_FJ_ALL_C_SETPOINT = 16;
        /// <summary>
        /// Outdoor signal indexes, used with an outdoor unit index while the indoor index is -1.
        /// There are four of them, matching COUNT_OU_SIGNALS.
        /// </summary>
        private const int SIG_MBS_FJ_OU_S_CAPACITYSAVE = 0;
        private const int SIG_MBS_FJ_OU_S_FORCEDOFF = 1;
        private const int SIG_MBS_FJ_OU_S_ERROR = 2;
        private const int SIG_MBS_FJ_OU_S_ERRORCODE = 3;
        /// <summary>
        /// Indoor signal indexes. FANSPEED and FANSPEED_MED are alternatives, so a unit gets 25 of
        /// the first 26 signals, plus an optional consumption block from the indexes that follow.
        /// </summary>
        private const int SIG_MBS_FJ_IU_ONOFF = 0;
        private const int SIG_MBS_FJ_IU_MODE = 1;
        private const int SIG_MBS_FJ_IU_FANSPEED = 2;
        private const int SIG_MBS_FJ_IU_FANSPEED_MED = 3;
        private const int SIG_MBS_FJ_IU_VANEPOS_UD = 4;
        private const int SIG_MBS_FJ_IU_VANEPOS_LR = 5;
        private const int SIG_MBS_FJ_IU_SETPOINT = 6;
        private const int SIG_MBS_FJ_IU_AMBTEMP = 7;
        private const int SIG_MBS_FJ_IU_TEMPLIMIT = 8;
        private const int SIG_MBS_FJ_IU_HEAT_SETP_UPLIM = 9;
        private const int SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM = 10;
        private const int SIG_MBS_FJ_IU_COOL_SETP_UPLIM = 11;
        private const int SIG_MBS_FJ_IU_COOL_SETP_LOWLIM = 12;
        private const int SIG_MBS_FJ_IU_AUTO_SETP_UPLIM = 13;
        private const int SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM = 14;
        private const int SIG_MBS_FJ_IU_UNITERROR = 15;
        private const int SIG_MBS_FJ_IU_ERRORCODE = 16;
        private const int SIG_MBS_FJ_IU_FILTERALARM = 17;
        private const int SIG_MBS_FJ_IU_ALARM_RST = 18;
        private const int SIG_MBS_FJ_IU_COMMERROR = 19;
        private const int SIG_MBS_FJ_IU_EMGCY = 20;
        private const int SIG_MBS_FJ_IU_RCALLOW_FULL = 21;
        private const int SIG_MBS_FJ_IU_RCALLOW_ONOFF = 22;
        private const int SIG_MBS_FJ_IU_RCALLOW_MODE = 23;
        private const int SIG_MBS_FJ_IU_RCALLOW_SETP = 24;
        private const int SIG_MBS_FJ_IU_THERMOOFF = 25;
        /// <summary>
        /// Indexes 26 to 28 are created in single-mode consumption and 29 to 34 in heat/cool mode.
        /// The if/else in CreateIndoorSignalsWithParams means one unit never gets both sets.
        /// </summary>
        private const int SIG_MBS_FJ_CONSUM_YESTERDAY = 26;
        private const int SIG_MBS_FJ_CONSUM_TODAY = 27;
        private const int SIG_MBS_FJ_CONSUM_TOTAL = 28;
        private const int SIG_MBS_FJ_CONSUM_YESTERDAY_HEAT = 29;
        private const int SIG_MBS_FJ_CONSUM_TODAY_HEAT = 30;
        private const int SIG_MBS_FJ_CONSUM_TOTAL_HEAT = 31;
        private const int SIG_MBS_FJ_CONSUM_YESTERDAY_COOL = 32;
        private const int SIG_MBS_FJ_CONSUM_TODAY_COOL = 33;
        private const int SIG_MBS_FJ_CONSUM_TOTAL_COOL = 34;

        /// <summary>
        /// These counts must equal the number of create calls in the matching
        /// Create*SignalsWithParams method, because GetSignalsToAdd uses them to shift existing
        /// ConfigIDs before the new signals are inserted.
        /// </summary>
        private const int COUNT_OU_SIGNALS = 4;
        private const int COUNT_IU_SIGNALS = 25;
        private const int COUNT_GENERAL_SIGNALS = 17;

        /// <summary>
        /// Built anew in PreXBLActions when consumption uses binary inputs. CreateExtraXBLNode
        /// reads it, so PreXBLActions has to run before the extra node is built.
        /// </summary>
        private ExternalBinaryInputs mExtraBI = null;

        /// <summary>
        /// Built anew in PreXBLActions for Modbus-master meter input. CreateConversionsTable also
        /// adds its conversions in that mode.
        /// </summary>
        private ExternalMbm mExtraMBM = null;

        /// <summary>
        /// Set by InitializeExternalComms and passed to the external form options in
        /// LoadExternalConfigOptions. It stays null until comms are initialised.
        /// </summary>
        private V6CommObject _mComm = null;

        /// <summary>
        /// Kept from LoadInternalForm so that slave changes can refresh its gateways table. Every
        /// use checks it for null first.
        /// </summary>
        frmInternalMBS internalForm = null;

        /// <summary>
        /// Modbus side. Its MbsObjects list runs parallel to mExternal.FjObjects: the same index
        /// and ConfigID describe one signal on both sides.
        /// </summary>
        public InternalMbs mInternal { get; set; }

        /// <summary>
        /// FJ side. It holds the air units, FjObjects, consumption settings, temperature scale and
        /// license limits.
        /// </summary>
        public ExternalFj mExternal { get; set; }
        #endregion



        #region Events

        /// <summary>
        /// Raised to reload the whole signals grid after the object lists change.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        /// <summary>
        /// Raised with a CellModificationModel as sender to change a single cell without reloading
        /// the grid.
        /// </summary>
        public override event EventHandler UpdateThisSignalGridView;
        /// <summary>
        /// Raised whenever the project has unsaved changes.
        /// </summary>
        public override event EventHandler UpdateNeedSave;
        /// <summary>
        /// Relays the Modbus side's register auto-enumeration request to the main grid.
        /// </summary>
        public override event EventHandler AutoEnumColMainHandler;
        /// <summary>
        /// Relays the external form's StopUpdate request.
        /// </summary>
        public override event EventHandler StopUpdateSignalsGridView;
        /// <summary>
        /// Raised with the address column index as sender and the new header text in Args when the
        /// address base changes.
        /// </summary>
        public override event EventHandler UpdateColumnNameGridView;
        #endregion

        #region General
        /// <summary>
        /// Creates both protocol halves with empty lists and relays the Modbus side's grid events
        /// to this project's events. Units and signals are added later through the form handlers or
        /// RecreateSignals.
        /// </summary>
        public IntesisProjectMbsFj_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
                 : base(_internal, _external, initializeForm)
        {
            // Starts with no stored custom addresses or enabled flags, so every signal is
            // addressed by the fixed layout until the user edits a row.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalMbs(false, initializeForm);
            // The Modbus side raises these; the private handlers below forward them as this
            // project's grid events.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            mExternal = new ExternalFj(initializeForm);
            // Registers OEM code 0 for this project type.
            OemCodes.Add(0);
        }

        public override bool Serie700Allowed()
        {
            return true;
        }

        /// <summary>
        /// The same platform value is passed to GetAvailableLicense.
        /// </summary>
        public override PlatformGw Platform => PlatformGw.RT_AIR;

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override AppId ApplicationID => AppId.FJ_AC_MBS;

        #endregion




        #region MBS - FJ

        /// <summary>
        /// The XML and binary node handlers below delegate straight to the matching protocol half;
        /// this class adds no data of its own.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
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
        /// Picks the meter source that PreXBLActions chose. Binary inputs use mExtraBI, and any
        /// other value goes to mExtraMBM, which PreXBLActions creates only in Modbus-master mode.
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
        /// Prepares the enabled-only copies that the binary export is built from. Energy meters are
        /// enabled only when at least one unit is assigned to them. The enabled lists are rebuilt
        /// and reordered, and conversion tables are created. Any exception is logged and reported
        /// as a failure rather than thrown.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Clears links left by an earlier export before anything is rebuilt.
                ProjectLinkTable.ClearTable();
                // Reset first, so a project with consumption off reports no extra protocol.
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
                if (mExternal.ConsumptionFunc.Enabled == true)
                {
                    if (mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                    {
                        ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                        // A new instance is made on each export, so meters from a previous run do
                        // not stay in the list.
                        mExtraBI = new ExternalBinaryInputs();
                        mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
                        // meterIdx is the meter's position in Meters, which is the value
                        // Assignments refer to through MeterIndex.
                        int meterIdx = 0;
                        foreach (EnergyMeter energyMeter in mExternal.ConsumptionFunc.Meters)
                        {
                            // A meter counts as used only if some assignment points at its
                            // position and lists at least one unit. Meters with no units are
                            // carried over disabled, so their indexes stay stable.
                            if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
                            {
                                energyMeter.Enabled = true;
                            }
                            else
                            {
                                energyMeter.Enabled = false;
                            }
                            // Every meter is added, enabled or not, so positions in
                            // EnabledEnergyMeterList still match meterIdx.
                            mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(energyMeter));
                            meterIdx++;
                        }
                    }
                    else if (mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUS_MASTERS)
                    {
                        ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                        // The Modbus master extra is created for the Modbus slave internal
                        // protocol, and its object list starts empty here.
                        mExtraMBM = new ExternalMbm(Internal_Protocol.MBS);
                        mExtraMBM.EnabledMbmObjects = new List<MbmObject>();

                        int meterIdx = 0;
                        // In this mode only the meters' Enabled flags are updated; no meter list
                        // is built in this loop.
                        foreach (EnergyMeter energyMeter in mExternal.ConsumptionFunc.Meters)
                        {
                            if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
                            {
                                energyMeter.Enabled = true;
                            }
                            else
                            {
                                energyMeter.Enabled = false;
                            }
                            meterIdx++;
                        }
                    }
                }
                // All four enabled lists are recreated, so each export starts from the current
                // project state.
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledIndoorUnits = new List<FjAirUnit>();
                mExternal.EnabledOutdoorUnits = new List<FjAirUnit>();
                mExternal.EnabledFJObjects = new List<FJObject>();
                // Both lists are walked with the same index because entry i of one pairs with
                // entry i of the other. Only the Modbus IsEnabled flag decides inclusion here.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled)
                    {
                        MbsObject enabledElement = new MbsObject(mInternal.MbsObjects[i]);
                        // ExternalID temporarily holds the position of the paired FJ object in
                        // EnabledFJObjects. The pairing survives the sort below only through this
                        // value.
                        enabledElement.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(enabledElement);
                        // The FJ copy's ExternalID is its own position in EnabledFJObjects, which
                        // equals the Modbus copy's ExternalID at this point.
                        mExternal.EnabledFJObjects.Add(new FJObject(mExternal.FjObjects[i]) { ExternalID = (short)mExternal.EnabledFJObjects.Count });
                    }
                }

                //reorder configs
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                // OrderBy is stable, so sorting by Bit and then by Address gives address order
                // with bit order kept inside equal addresses. Example: (address 5, bit 2), (3, 0),
                // (5, 0) ends as (3, 0), (5, 0), (5, 2).
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                {
                    // Slave first and last indexes depend on the sorted list, so they are
                    // recomputed after each reorder.
                    mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                }
                //reorder Configids
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // ExternalID still holds the FJ list position stored before sorting.
                    int externalindex = mInternal.EnabledMbsObjects[i].ExternalID;
                    // -1 marks a Modbus object without an FJ partner, and such entries are left as
                    // they are.
                    if (externalindex != -1)
                    {
                        // The FJ object now records the sorted position of its Modbus partner, so
                        // each side can find the other after reordering.
                        mExternal.EnabledFJObjects[externalindex].ExternalID = (short)i;
                    }

                }
                for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                {
                    mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                }

                // Called once the enabled object lists are in place and before the extra meter
                // structures are initialised.
                mExternal.MountUnitsArray();
                if (mExternal.ConsumptionFunc.Enabled == true)
                {
                    if (mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                    {
                        // The BI structure is passed by reference, so the call can replace the
                        // instance held in mExtraBI.
                        mExternal.InitializeExtraBIStructure(ref mExtraBI);
                    }
                    else if (mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUS_MASTERS)
                    {
                        // The 16 is passed unchanged to the Modbus master structure setup.
                        mExternal.InitializeExtraMBMStructure(ref mExtraMBM, 16);
                    }
                }
                
                // Conversions are built after the enabled lists and extra structures exist,
                // because the protocols add their entries from those lists.
                CreateConversionsTable();

                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    MbsObject mbsObject = new MbsObject(mInternal.EnabledMbsObjects[i]);
                    // ExternalID here is still the FJ list position set above. It is then replaced
                    // with the ID built from the FJ object, so this loop must run last and only
                    // once.
                    FJObject fjObject = mExternal.EnabledFJObjects[mbsObject.ExternalID];
                    // The position is replaced by the ID that ConstructFJExternalID builds from
                    // the FJ object, with false as its second argument.
                    mbsObject.ExternalID = IntesisFj.ConstructFJExternalID(fjObject, false);
                    mInternal.EnabledMbsObjects[i] = mbsObject;
                }

            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into the generic pre-export message. The
                // caller sees false, and the enabled lists may be only partly built.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills ActiveConversions from the internal, external and, for meter input over Modbus
        /// masters, extra protocol in that order. Errors are only logged, so a failure leaves a
        /// partial table.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // A new list is created each time, so repeated exports do not pile up conversions.
                ActiveConversions = new List<Conversion>();
                // ActiveMappings refers to the same mRemappings list that InitializeConversions
                // fills; no new list is made.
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

        /// <summary>
        /// Nothing is undone after export; it reports success with an empty message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// The external check only runs when the internal one passes, so messageError holds the
        /// message of the last check that ran.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError)
                && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The XBL information is not read here; the method reports success.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// Maps the license code to unit limits: 1 gives 16 indoor units, 2 gives 64, 4 and any
        /// other number give 4. Outdoor units are always capped at 12. A value that is not a number
        /// falls back to 64 indoor units. The object limit is always 10000.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            // uint parsing rejects negative numbers and any text, and those values take the else
            // branch.
            if (uint.TryParse(appLicense, out uint license))
            {
                switch (license)
                {
                    case 1:
                        mExternal.MaxIndoorUnits = 16;
                        mExternal.MaxOutdoorUnits = 12;
                        break;
                    case 2:
                        mExternal.MaxIndoorUnits = 64;
                        mExternal.MaxOutdoorUnits = 12;
                        break;
                    // Code 4 sets the same limits as the default case.
                    case 4:
                        mExternal.MaxIndoorUnits = 4;
                        mExternal.MaxOutdoorUnits = 12;
                        break;
                    default:
                        mExternal.MaxIndoorUnits = 4;
                        mExternal.MaxOutdoorUnits = 12;
                        break;
                }
            }
            else
            {
                mExternal.MaxIndoorUnits = 64;
                mExternal.MaxOutdoorUnits = 12;
            }
            mInternal.MaxObjects = 10000;
            mExternal.MaxObjects = 10000;
        }

        /// <summary>
        /// Highest license code reported for this project; UpdateProjectLicense maps it to 64
        /// indoor units.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 2;
        }

        /// <summary>
        /// A signal counts only if its Modbus row is enabled and its unit is enabled too.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                // The same index is used on both lists, which depends on their pairing.
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.FjObjects[i]))
                {
                    activeSignals++;
                }
            }
            return activeSignals;
        }

        /// <summary>
        /// The signal limit is the Modbus object limit, which UpdateProjectLicense sets to 10000.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// This text must agree with the limits set in UpdateProjectLicense for the same code.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case 1:
                        return "16 Indoor Units / 12 Outdoor Units";
                    case 2:
                        return "64 Indoor Units / 12 Outdoor Units";
                    case 4:
                        return "4 Indoor Units / 12 Outdoor Units";
                    default:
                        return "4 Indoor Units / 12 Outdoor Units";
                }
            }
            return "-";
        }

        /// <summary>
        /// Unknown numeric codes and values that are not numbers are returned unchanged as the
        /// display string.
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case 1:
                        return "Small";
                    case 2:
                        return "Medium";
                    case 4:
                        return "XXS";
                    default:
                        return appLicense;
                }
            }
            return appLicense;
        }

        /// <summary>
        /// The grid row holds the internal columns first and the external columns after them. Each
        /// half is copied into a temporary row, checked by its own protocol with the changed column
        /// index shifted into that half, and copied back. A failed check returns null and the row
        /// is left unchanged.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
        {
            // dataRow is the same row object as oldDataRow, so the write-backs below change the
            // caller's row directly.
            DataGridViewRow dataRow = oldDataRow;
            // The temporary row holds only the internal cells, at the same indexes they have in
            // the full row.
            DataGridViewRow tempRow = new DataGridViewRow();
            //MBsObject
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Cells are made editable before cloning so that the protocol check works on
                // writable cells. The final ReadOnly state is copied back from the checked row.
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempRow.Cells.Add(tempCell);
                tempCell.ReadOnly = false;
            }
            // indexChanged is passed unchanged because internal columns start at 0 in the full
            // row.
            tempRow = mInternal.CheckThisRow(tempRow, indexChanged, ref isCorrect);
            if (!isCorrect)
            {
                return null;
            }
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                dataRow.Cells[i].Value = tempRow.Cells[i].Value;
                dataRow.Cells[i].ReadOnly = tempRow.Cells[i].ReadOnly;
            }


            // A new temporary row for the external half, whose cell 0 is full-row cell number
            // GetInternalCols().Count.
            tempRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                tempRow.Cells.Add(tempCell);
                tempCell.ReadOnly = false;
            }
            // Example: with 10 internal columns, a change in full column 12 reaches the external
            // check as column 2. A change in an internal column arrives there as a negative index.
            tempRow = mExternal.CheckThisRow(tempRow, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);
            if (!isCorrect)
            {
                return null;
            }
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                // Cell i of the full row is filled from cell i minus the internal column count of
                // the temporary row.
                dataRow.Cells[i].Value = tempRow.Cells[i - mInternal.GetInternalCols().Count].Value;
                dataRow.Cells[i].ReadOnly = tempRow.Cells[i - mInternal.GetInternalCols().Count].ReadOnly;
            }
            //for two columns together or more than two impact each other
            dataRow = CheckThisRowSpecific(dataRow, indexChanged, -1);

            // The read-only rules of CheckThisRowSpecific run last, so they override whatever
            // ReadOnly state the protocol checks left.
            return dataRow;
        }

        /// <summary>
        /// Forwards a Modbus-side refresh request as a full grid reload.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender is cast to CellModificationModel and passed on as the sender of
        /// UpdateThisSignalGridView.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel cellModificationModel = ((CellModificationModel)sender);
            UpdateThisSignalGridView(cellModificationModel, e);
        }

        /// <summary>
        /// Forwards the Modbus side's auto-enumeration event unchanged.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Description, size, format, bit, access and string length come from the fixed signal
        /// table and are never editable here. The address can only be edited in CUSTOM mode.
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

            // External columns start after ColumnsCount internal ones. The unit index and unit
            // description there are locked in every mode.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITDESC].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Rows are built while holding UpdateSignalsMutex, so they do not interleave with
        /// InitializeUnitsConfig rebuilding the object lists. The mutex is released on both the
        /// error path and the success path.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            UpdateSignalsMutex.WaitOne();
            List<DataGridViewRow> list = new List<DataGridViewRow>();
            try
            {
                // One row per Modbus object. Each protocol half appends its own cells, the
                // internal half first, which is the layout CheckThisRow and
                // UpdateObjectsFromRowInfo split on.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }

                    // Colors are applied to every cell before visibility and read-only rules are
                    // set.
                    Color backColor = this.GetRowBackColor(i);
                    Color foreColor = this.GetRowForeColor(i);
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        cell.Style.BackColor = backColor;
                        cell.Style.ForeColor = foreColor;
                    }

                    list.Add(row);

                    // The object's list position i is passed as its ID, which holds while list
                    // index and ConfigID agree.
                    this.ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1, list.Count - 1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                return false;
            }
            rows = list;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Adds two cells: a hidden text of the conversion IDs and a button that opens the
        /// conversion editor. Virtual rows get a read-only button.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Each call builds its own pair of cells and its own click handler for the row at
            // position i.
            DataGridViewTextButtonCell conversionCell;

            DataGridViewTextBoxCell conversionInverted = new DataGridViewTextBoxCell();
            conversionInverted.Value = "";

            conversionCell = new DataGridViewTextButtonCell();
            // The handler runs later on a button click, so it finds the object through the clicked
            // row's hidden first cell instead of the i used while the row was built.
            conversionCell.ButtonClickHandler += new EventHandler<TextButton.TextButtonEventArgs>(delegate (object o, TextButton.TextButtonEventArgs e)
            {
                Control ctrl = (Control)o;
                DataGridView dataGridView = (DataGridView)ctrl.Parent.Parent;
                DataGridViewCell dataGridViewCell = dataGridView.SelectedCells[0];

                //Get the index of the Protocol object looking in the hiden cell (Index of the object)
                i = Convert.ToInt32(dataGridViewCell.OwningRow.Cells[0].Value) - 1;

                // The text cell with the conversion string is assumed to sit just left of the
                // button column.
                DataGridViewCell dataGridViewCellStringConversion = dataGridView.Rows[dataGridViewCell.RowIndex].Cells[
                        dataGridViewCell.ColumnIndex - 1
                    ];

                // Both halves of the pair are wrapped for the editor with the same index.
                ConversionObject internalObj = new ConversionObject(mInternal.MbsObjects[i]);
                ConversionObject externalObj = new ConversionObject(mExternal.FjObjects[i]);

                using (frmSelectConversion frmSelectConversion = new frmSelectConversion(mFilters,
                    mOperations,
                    internalObj,
                    externalObj,
                    Internal_Protocol.KNX,
                    External_Protocol.FUJITSU
                    ))
                {
                    frmSelectConversion.StartPosition = FormStartPosition.CenterParent;
                    frmSelectConversion.ShowDialog();
                    // Results are applied only when the editor reports SaveResults. Otherwise the
                    // objects and cells stay as they were.
                    if (frmSelectConversion.SaveResults)
                    {
                        mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], frmSelectConversion.InternalObject);
                        mExternal.FjObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.FjObjects[i], frmSelectConversion.ExternalObject);

                        // The text cell is filled only when either side has a filter or an
                        // operation. With none, it is cleared and the button shows a dash.
                        if (frmSelectConversion.InternalObject.FilterIDs.Count != 0 || frmSelectConversion.InternalObject.OperationIDs.Count != 0 ||
                            frmSelectConversion.ExternalObject.FilterIDs.Count != 0 || frmSelectConversion.ExternalObject.OperationIDs.Count != 0)
                        {
                            dataGridViewCellStringConversion.Value = JalvirixConversion.CreateStringFromConversions(
                                frmSelectConversion.InternalObject.FilterIDs,
                                frmSelectConversion.InternalObject.OperationIDs,
                                frmSelectConversion.ExternalObject.FilterIDs,
                                frmSelectConversion.ExternalObject.OperationIDs);
                            ctrl.Text = QuameTix.Properties.Resources.text_enabled;
                        }
                        else
                        {
                            dataGridViewCellStringConversion.Value = "";
                            ctrl.Text = "-";
                        }
                        UpdateNeedSave("", e);
                    }
                }
                // The click is marked handled whether or not anything was saved.
                e.Handled = true;
            });

            // Sets the starting state the same way the handler does: enabled text if any
            // conversion exists, otherwise a dash.
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0 ||
                 mExternal.FjObjects[i].FilterIDs.Count != 0 || mExternal.FjObjects[i].OperationIDs.Count != 0)
            {
                conversionInverted.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs,
                    mInternal.MbsObjects[i].OperationIDs,
                    mExternal.FjObjects[i].FilterIDs,
                    mExternal.FjObjects[i].OperationIDs);
                conversionCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                conversionCell.Value = "-";
            }

            // The hidden text cell goes first and the button second, so the text sits one column
            // to the left of the button as the handler expects.
            row.Cells.Add(conversionInverted);
            row.Cells.Add(conversionCell);

            if (mInternal.MbsObjects[i].IsVirtual)
            {
                conversionCell.ReadOnly = true;
            }
        }

        /// <summary>
        /// The first cell holds the 1-based ConfigID, so subtracting 1 gives the list index shared
        /// by MbsObjects and FjObjects. Each half of the row is saved to its own protocol.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow dataRow = new DataGridViewRow();

            //The first cell of the Row is a Hidden cell with the configID
            int idxConfig = (Convert.ToInt32(oldDataRow.Cells[0].Value)) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Cells are cloned and their values copied so SaveThisRow receives a row holding
                // only the internal cells, starting at 0.
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                dataRow.Cells.Add(tempCell);
            }

            mInternal.SaveThisRow(dataRow, idxConfig);

            dataRow = new DataGridViewRow();
            // The external cells are rebased to start at 0 in the same way before the FJ side
            // saves them.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                dataRow.Cells.Add(tempCell);
            }

            mExternal.SaveThisRow(dataRow, idxConfig);
            // Remembers the address the user set, keyed by signal and unit, so regenerating
            // signals in CUSTOM mode keeps it.
            StoreUserAddress(idxConfig);
        }

        /// <summary>
        /// Records the current Modbus address and enabled flag of one signal, keyed by signal spec
        /// index and unit. Indoor signals fill HvacUnitIndex and others fill OuIndex, with the
        /// other set to -1. A general signal, with AirUnitID -1 and IsIndoorSignal false, ends up
        /// with both at -1.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            HvacCharacter characteristics = new HvacCharacter()
            {
                Signal = mExternal.FjObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.FjObjects[idxConfig].IsIndoorSignal ? mExternal.FjObjects[idxConfig].AirUnitID : -1,
                OuIndex = mExternal.FjObjects[idxConfig].IsIndoorSignal ? -1 : mExternal.FjObjects[idxConfig].AirUnitID,
                PortIndex = -1
            };
            // The address is stored as text; the last argument is true only in CUSTOM mode.
            AddressesStorer.AddItem(characteristics,
                mInternal.MbsObjects[idxConfig].Address.ToString(),
                mInternal.MbsObjects[idxConfig].IsEnabled,
                mInternal.AddressMode == MbsAddressMode.CUSTOM);
        }

        /// <summary>
        /// Both lists must lose the same index so that they stay paired, and ConfigIDs are then
        /// renumbered to stay contiguous.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.FjObjects.RemoveAt(index);
            // Renumbering runs after both removals so the two lists end with the same ConfigIDs.
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// The user cannot remove rows; this class deletes them itself through DeleteObject when
        /// units change.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        /// <summary>
        /// Any signal not tied to an indoor unit (outdoor or general) is shown as a virtual row.
        /// </summary>
        public override bool IsVirtualRow(int index)
        {
            if (!mExternal.FjObjects[index].IsIndoorSignal)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A signal counts as control when its FJ object is not flagged as status.
        /// </summary>
        internal bool IsControl(int index)
        {
            if (!mExternal.FjObjects[index].IsStatus)
            {
                return true;
            }
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.MbsObjects[index].IsGeneral)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rows of disabled devices get the disabled fore color; all others are black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.FjObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        /// <summary>
        /// Checks run in a fixed order: at least one enabled signal, parameters, external settings,
        /// license, then each object. The first failure decides the error kind.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            // CheckKNXParams returns true, so this step passes in this class.
            if (!CheckKNXParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.KNX.Resources.error_params;
                return false;
            }
            if (!mExternal.CheckFJParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            // CheckObjects returns "0" when all objects pass. Failure is detected through
            // firstError, which the per-object check sets to something other than -1.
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
        /// Returns true; no parameters are checked here.
        /// </summary>
        private bool CheckKNXParams()
        {
            return true;
        }

        /// <summary>
        /// Refreshes the conversion references on both halves against the current filters and
        /// operations.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Hooks the Modbus form's events to this project and sets its options: byte order, update
        /// mode and register base are disabled, and address mode and slave address mode are
        /// enabled.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalMBS _internalForm = (frmInternalMBS)GetInternalForm();
            internalForm = _internalForm;
            _internalForm.UpdateInfo += new EventHandler(UpdateInfoInternal);
            _internalForm.AddressModeChanged += new EventHandler(AddressModeChanged);
            _internalForm.SlaveNumberChangedCallback += SlaveNumberChangedCallback;
            _internalForm.SetByteOrderEnabled(false);
            _internalForm.SetUpdateModeEnabled(false);
            _internalForm.SetAddressModeEnabled(true, false);
            _internalForm.SetRegisterBaseEnabled(false);
            _internalForm.SetSlaveAddressModeEnabled(true);
            // The register base is set to 0 each time the form is loaded.
            mInternal.RegisterBase = ModbusBase.BASE_0;
            return _internalForm;
        }

        /// <summary>
        /// Subscribes the external form's unit, recreate, stop and consumption events, turns
        /// consumption on in the form, and prepares it to be embedded in a parent control.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalFj _externalForm = (frmExternalFj)GetExternalForm();
            _externalForm.UpdateInfo += new EventHandler(UpdateInfoExternal);
            _externalForm.ModifyUnit += new EventHandler<MyEventArgs>(ModifyUnit);
            _externalForm.AddRemoveUnit += new EventHandler<MyEventArgs>(AddRemoveUnit);
            _externalForm.ModifyUnitNoUpdate += new EventHandler<MyEventArgs>(ModifyUnitNoUpdate);
            _externalForm.InitializeUnits += new EventHandler<MyEventArgs>(InitializeUnits);
            _externalForm.RecreateSignals += new EventHandler<MyEventArgs>(this.RecreateSignalsFromLegacy);
            _externalForm.StopUpdate += new EventHandler<MyEventArgs>(StopUpdate);
            _externalForm.SetConsumptionEnabled(true);
            _externalForm.UpdateConsumptionFunction += new EventHandler<MyEventArgs>(UpdateConsumptionFunction);
            _externalForm.TopLevel = false;
            _externalForm.AutoScroll = true;
            _externalForm.Dock = DockStyle.Fill;
            return _externalForm;
        }

        /// <summary>
        /// IsEnabledObject returns true in this class, so only IsEnabled filters the objects passed
        /// to the Modbus check.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<MbsObject> configs = new List<MbsObject>();
            configs = mInternal.MbsObjects.Where(x => x.IsEnabled && IsEnabledObject(x.ConfigID)).ToList();

            string ret = mInternal.CheckProjectObjects(configs, ref firstError);
            if (ret != "0")
            {
                return ret;
            }
            return "0";
        }

        /// <summary>
        /// Builds temporary enabled lists that only the license checks read. They are cleared only
        /// when both checks pass, so they are left filled after a failure.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledFJObjects = new List<FJObject>();
            // Unlike PreXBLActions, an object is counted here only if its device is enabled as
            // well.
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled)
                {
                    if (mExternal.IsEnabledDevice(mExternal.FjObjects[i]))
                    {
                        // ExternalID is the object's position in the enabled list, the same scheme
                        // PreXBLActions uses before sorting.
                        mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]) { ExternalID = (short)mInternal.EnabledMbsObjects.Count });
                        mExternal.EnabledFJObjects.Add(mExternal.FjObjects[i]);
                    }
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
            mExternal.EnabledFJObjects.Clear();
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Up to two trailing line-break characters are removed, which covers a single CR, a single
        /// LF or a CRLF. Lines starting with '0' belong to the Modbus side and all others to the
        /// external side. On a parse error, id and value are set to -1.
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
                // Example: a line starting "0" goes to the Modbus parser, and any other line, an
                // empty one included, goes to the FJ parser.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.PraseExternalChangeOfValue(line, ref value, ref id, true);
                }
            }
            catch (Exception ex)
            {
                // The failing line is written to the log together with the exception.
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                id = -1;
                value = -1;
            }
            return;
        }

        /// <summary>
        /// Column 1 is the Modbus value column. Any other column is treated as the external
        /// protocol. An empty line is returned if building it throws.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string resultado = "";
            try
            {
                if (columnIndex == 1)
                {
                    resultado = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    resultado = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return resultado;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Uses the same column rule as CreateUpdateValueLine: column 1 asks the Modbus side and
        /// any other column asks the FJ side.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                if (columnIndex == 1)
                {
                    return mInternal.CreateInternalAskValueLine(objConfigID);
                }
                return mExternal.CreateExternalAskValueLine(objConfigID);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns the Modbus ask line first and the FJ line second. If either call throws, both
        /// entries come back empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                string[] ret = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return ret;
            }
        }



        #region Triggers

        /// <summary>
        /// The Modbus side reports what changed through three flags, and only the matching save,
        /// grid or column-name event is raised for each flag it set.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool modified = false;
            bool update = false;
            bool addressMode = false;
            mInternal.UpdateInfoInternal(sender, e, ref modified, ref update, ref addressMode);
            if (modified)
            {
                UpdateNeedSave(sender, e);
            }
            if (update)
            {
                UpdateSignalsGridView("", e);
            }
            if (addressMode)
            {
                // The address column header is renamed with the text from GetNameColumnByBase.
                UpdateColumnNameGridView.Invoke(mInternal.COL_ADDRESS, new MyEventArgs(null) { Args = mInternal.GetNameColumnByBase() });
            }
        }

        /// <summary>
        /// The sender carries the new address mode. Switching to FIXED drops every stored custom
        /// address and recomputes all of them.
        /// </summary>
        private void AddressModeChanged(object sender, EventArgs e)
        {
            // The new mode is stored before UpdateSignalsWithReadMode reads it to decide whether
            // addresses are recomputed.
            mInternal.AddressMode = (MbsAddressMode)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// The sender is the new slave number, and Args[0] says whether the signals must also be
        /// rebuilt.
        /// </summary>
        private void SlaveNumberChangedCallback(object sender, MyEventArgs e)
        {
            int numSlave = (int)sender;
            bool update = (bool)e.Args[0];
            // Slave addresses are moved before the gateways table is redrawn, so the table shows
            // the new addresses.
            UpdateMBArrayNewSlaveNum(numSlave);
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            if (update)
            {
                // Regenerates all signals and restores their enabled flags when the form asks for
                // it.
                InitializeAndRestore();
            }
            // Raised with a null EventArgs.
            UpdateNeedSave?.Invoke("", null);
        }

        /// <summary>
        /// Moves every slave address by the difference between the new and the current slave
        /// number, so the relative layout is kept. Example: going from 1 to 5 moves General 1→5 and
        /// the first unit 2→6.
        /// </summary>
        private void UpdateMBArrayNewSlaveNum(int newSlaveNum)
        {
            // diff is taken from SlaveNumber as it stands when this runs.
            int diff = newSlaveNum - mInternal.SlaveNumber;
            foreach (MBSlave slave in mInternal.MbSlavesArray)
            {
                slave.Address += diff;
            }
        }

        /// <summary>
        /// FIXED mode discards every stored address and enabled flag and recomputes addresses,
        /// while CUSTOM keeps the stored values and current addresses. The grid reloads in both
        /// cases.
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
            UpdateSignals(null, new System.EventArgs());
        }

        /// <summary>
        /// Recomputes the fixed address of every signal and pushes each new value into the grid.
        /// The row is identified by ConfigID.
        /// </summary>
        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                int IUIndex;
                int OUIndex;
                // AirUnitID is used as a position in AirUnits to test whether the unit is indoor.
                int unitIndex = mExternal.FjObjects[i].AirUnitID;
                if (unitIndex == -1)
                {
                    IUIndex = -1;
                    OUIndex = -1;
                }
                else if (mExternal.AirUnits[unitIndex].IsIndoor)
                {
                    // OUIndex is passed below in the place of GetAddressFromSignal's unitIdx
                    // parameter, which selects the indoor formula, so an indoor unit's index goes
                    // here.
                    IUIndex = -1;
                    OUIndex = unitIndex;
                }
                else
                {
                    // IUIndex is passed in the place of the ouIndex parameter, so an outdoor unit
                    // gets the outdoor formula.
                    IUIndex = unitIndex;
                    OUIndex = -1;
                }
                // The object's current SlaveIndex is reused, so a unit that has its own slave gets
                // only the bare offset.
                mInternal.MbsObjects[i].Address = GetAddressFromSignal(mExternal.FjObjects[i].SignalSpecIndex, OUIndex, IUIndex, mInternal.MbsObjects[i].SlaveIndex);
                UpdateThisSignalGridView(new CellModificationModel
                {
                    ColIndex = mInternal.COL_ADDRESS,
                    NewValue = mInternal.MbsObjects[i].Address.ToString(),
                    ObjIndex = -1,
                    RowIndex = mInternal.MbsObjects[i].ConfigID
                }, new System.EventArgs());
            }
        }

        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool modified = false;
            // Passed to the FJ side as a callback; whatever flag it receives, it regenerates all
            // signals through ModifyUnitsInSignals.
            void call(bool changeToCelsius)
            {
                ModifyUnitsInSignals(changeToCelsius);
            }
            mExternal.UpdateInfoExternal(sender, e, ref modified, call);
            if (modified)
            {
                UpdateNeedSave(sender, e);
            }
        }

        /// <summary>
        /// A full regenerate rebuilds every description, which also picks up the Celsius or
        /// Fahrenheit allowed-values texts from GetAllowedValues.
        /// </summary>
        private void ModifyUnitsInSignals(bool changeToCelsius)
        {
            InitializeAndRestore();
        }

        /// <summary>
        /// Args hold the unit position, an update flag and whether the grid must be refreshed. An
        /// identical unit is ignored. A disabled unit is stored without touching its signals.
        /// Otherwise its signals are replaced and the slaves are rebuilt.
        /// </summary>
        private void ModifyUnit(object sender, MyEventArgs e)
        {
            MyEventArgs ev = e;
            // A new FjAirUnit is built from the sender and stored in place of the old one.
            FjAirUnit newUnit = new FjAirUnit((FjAirUnit)sender);
            int idxModified = (int)ev.Args[0];
            bool update = (bool)ev.Args[1];
            bool needsUpdate = (bool)ev.Args[2];
            if (IntesisFj.FJUnitsEqual(newUnit, mExternal.AirUnits[idxModified]))
            {
                return;
            }
            mExternal.AirUnits[idxModified] = newUnit;
            if (!newUnit.Enabled)
            {
                return;
            }
            // The old rows are deleted before the new ones are created, so a changed signal set,
            // such as the other fan speed variant, takes the same position after lower-indexed
            // units.
            DeleteUnitSignals(idxModified);
            CreateUnitSignals(mExternal.AirUnits[idxModified]);
            // Slaves are rebuilt after the signals are created, and ReorderSlaveIndex then points
            // every signal of each enabled unit at its slave in the new list.
            InitializeMbSlaves();
            ReorderSlaveIndex();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            if (needsUpdate)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Args[3] controls whether an unchanged unit still refreshes the main table. Signals are
        /// created only when the unit goes from disabled to enabled, so an already enabled unit
        /// keeps its existing rows.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs ev = (MyEventArgs)e;
            FjAirUnit newUnit = new FjAirUnit((FjAirUnit)sender);
            int idxModified = (int)ev.Args[0];
            bool update = (bool)ev.Args[1];
            bool needsUpdate = (bool)ev.Args[2];
            bool refreshMainTable = (bool)ev.Args[3];

            // The old state is read before the unit is replaced, so an edit can be told apart from
            // a switch from disabled to enabled.
            bool oldEnabled = mExternal.AirUnits[idxModified].Enabled;
            bool newEnabled = newUnit.Enabled;

            if (IntesisFj.FJUnitsEqual(newUnit, mExternal.AirUnits[idxModified]))
            {
                if (needsUpdate && refreshMainTable)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }
            mExternal.AirUnits[idxModified] = newUnit;
            // A unit that ends up disabled loses all its rows.
            if (!mExternal.AirUnits[idxModified].Enabled)
            {
                DeleteUnitSignals(idxModified);
            }
            else if (newEnabled && !oldEnabled)
            {
                CreateUnitSignals(mExternal.AirUnits[idxModified]);
            }

            // Slaves are rebuilt in every changed case, so disabling a unit also drops its slave.
            InitializeMbSlaves();
            ReorderSlaveIndex();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            if (needsUpdate)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Stores the unit without rebuilding signals or slaves. Callers must refresh those
        /// themselves if the change affects them.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {

            MyEventArgs ev = ((MyEventArgs)e);
            FjAirUnit newUnit = new FjAirUnit((FjAirUnit)sender);
            int idxModified = (int)ev.Args[0];
            bool update = (bool)ev.Args[1];
            if (IntesisFj.FJUnitsEqual(newUnit, mExternal.AirUnits[idxModified]))
            {
                return;
            }
            mExternal.AirUnits[idxModified] = newUnit;
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Deleting from the highest ConfigID down keeps the lower ConfigIDs still in the list
        /// valid while each removal renumbers the rest.
        /// </summary>
        private void DeleteUnitSignals(int unitIndex)
        {
            // ToList takes a snapshot so the source list can change during the loop. DeleteObject
            // receives the ConfigID as a list index, which holds while ConfigIDs equal positions.
            foreach (FJObject obj in mExternal.FjObjects.Where(x => x.AirUnitID == unitIndex).OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Inserts a unit's signals right after the signals of the units with a lower index. Later
        /// ConfigIDs are shifted up by the number of signals added, and both lists are then
        /// re-sorted, so a list index equals a ConfigID again.
        /// </summary>
        public void CreateUnitSignals(FjAirUnit unit)
        {
            // Example: with the general block at 0 to 16 and indoor unit 0 without consumption at
            // 17 to 41, creating unit 1 gives idToInsert 42.
            int idToInsert = CalculteIdToInsert(unit.Index);
            int signalsToAdd = GetSignalsToAdd(unit);
            // Both lists get the same shift, with idToInsert - 1 and the count, to make room
            // before the new signals take ConfigIDs from idToInsert.
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            if (unit.IsIndoor)
            {
                // MedFlagEnabled chooses which of the two fan speed signals the unit gets.
                CreateIndoorSignalsWithParams(unit, idToInsert, IntesisFj.MedFlagEnabled(unit));
            }
            else
            {
                CreateOutdoorSignalsWithParams(unit, idToInsert);
            }
            // Sorting by ConfigID puts the new objects into their place in both lists.
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.FjObjects = mExternal.FjObjects.OrderBy(x => x.ConfigID).ToList();

        }

        /// <summary>
        /// A null unit means the general block (17 signals), and an outdoor unit has 4. An indoor
        /// unit has 25, plus 3 consumption signals in single-mode, or 6 in heat/cool mode. Example:
        /// heat/cool consumption gives 31. These counts must match the calls in the
        /// Create*SignalsWithParams methods, or the ConfigID shift will leave gaps or overlaps.
        /// </summary>
        private int GetSignalsToAdd(FjAirUnit airUnit)
        {
            if (airUnit == null)
            {
                return COUNT_GENERAL_SIGNALS;
            }

            else if (!airUnit.IsIndoor)
            {
                return COUNT_OU_SIGNALS;
            }
            int consumptionSignals = 0;
            // Consumption signals count only when the function is enabled, the same guard
            // CreateIndoorSignalsWithParams uses.
            if (mExternal.ConsumptionFunc.Enabled == true)
            {
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ONE_OPERATING_MODE)
                {
                    consumptionSignals += 3;
                }
                else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
                {
                    consumptionSignals += 6;
                }
            }
            return COUNT_IU_SIGNALS + consumptionSignals;
        }

        /// <summary>
        /// Signals are only regenerated when enabling, signal mode or units change, because those
        /// change the number or type of consumption signals. Changing the meter assignment alone
        /// does not rebuild rows.
        /// </summary>
        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            ConsumptionFunction consumptionFunction = (ConsumptionFunction)sender;
            // The comparisons are made against the current settings before they are replaced
            // below.
            bool samePerEnabled = mExternal.ConsumptionFunc.Enabled == consumptionFunction.Enabled;
            bool sameSigMode = mExternal.ConsumptionFunc.SignalMode == consumptionFunction.SignalMode;
            bool sameUnits = mExternal.ConsumptionFunc.Units == consumptionFunction.Units;
            // The project keeps its own ConsumptionFunction built from the sender.
            mExternal.ConsumptionFunc = new ConsumptionFunction(consumptionFunction);
            if (samePerEnabled == false || sameSigMode == false || sameUnits == false)
            {
                InitializeAndRestore();
            }
            UpdateNeedSave?.Invoke("", e);
        }

        /// <summary>
        /// Appends a unit built from the sender; no signals or slaves are created here.
        /// </summary>
        private void AddUnit(object sender, EventArgs e)
        {
            FjAirUnit newUnit = new FjAirUnit((FjAirUnit)sender);
            mExternal.AirUnits.Add(newUnit);
        }

        private void EnableUnit(object sender, EventArgs e)
        {
            MyEventArgs ev = (MyEventArgs)e;
            int unitModified = (int)ev.Args[0];
            bool update = (bool)ev.Args[1];
            FjAirUnit newUnit = new FjAirUnit((FjAirUnit)sender);
            // The unit is stored only when that index exists in AirUnits, but signals are still
            // created or deleted either way.
            if (mExternal.AirUnits.Count > unitModified)
            {
                mExternal.AirUnits[unitModified] = newUnit;
            }
            // Slaves are rebuilt before signals are created, so GetSlaveIndex can find the new
            // unit's slave while the signals are made.
            InitializeMbSlaves();

            if (newUnit.Enabled)
            {
                CreateUnitSignals(newUnit);
            }
            else
            {
                // Deletion uses the unit's Index, which DeleteUnitSignals compares with AirUnitID.
                DeleteUnitSignals(newUnit.Index);
            }
            ReorderSlaveIndex();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            if (update)
            {
                UpdateNeedSave("", e);
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// Forwards the form's stop request to the grid.
        /// </summary>
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// After removing a unit, the unit IDs above it are moved down by one so that each signal
        /// still points at the same unit.
        /// </summary>
        private void RemoveUnit(object sender, EventArgs e)
        {
            int idxDeleted = (int)sender;
            // The unit leaves the FJ side's list before slaves are rebuilt, so it gets no slave.
            mExternal.RemoveUnitFromList(idxDeleted);
            InitializeMbSlaves();
            // The deleted unit's signals are removed from the highest ConfigID down, for the same
            // reason as in DeleteUnitSignals.
            foreach (FJObject obj in mExternal.FjObjects.Where(x => x.AirUnitID == idxDeleted).OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
            for (int i = 0; i < mExternal.FjObjects.Count; i++)
            {
                FJObject auxObj = mExternal.FjObjects[i];
                if (auxObj.AirUnitID > idxDeleted)
                {
                    auxObj.AirUnitID--;
                }
                // The changed object is written back into the list.
                mExternal.FjObjects[i] = auxObj;
            }
            ReorderSlaveIndex();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }

            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Replaces the unit list with copies. Every unit-bound signal is deleted, keeping the
        /// general block, and signals are created for each enabled unit in list order.
        /// </summary>
        private void InitializeUnits(object sender, EventArgs e)
        {
            List<FjAirUnit> newUnits = (List<FjAirUnit>)sender;
            // The unit list is replaced by new units built from the sender's list.
            mExternal.AirUnits = new List<FjAirUnit>();
            foreach (FjAirUnit unit in newUnits)
            {
                mExternal.AirUnits.Add(new FjAirUnit(unit));
            }
            foreach (FJObject obj in mExternal.FjObjects.Where(x => x.AirUnitID != -1).OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }

            // Units are handled in list order, and each insert lands after all lower unit indexes
            // through CalculteIdToInsert.
            foreach (FjAirUnit unit in mExternal.AirUnits)
            {
                if (unit.Enabled)
                {
                    CreateUnitSignals(unit);
                }
            }
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Snapshots the current objects, regenerates everything, and then carries over only the
        /// enabled flags for signals that still exist.
        /// </summary>
        private void InitializeAndRestore()
        {
            // ToList takes snapshots before InitializeUnitsConfig clears the live lists.
            List<MbsObject> userMBSObjects = mInternal.MbsObjects.ToList();
            List<FJObject> userFJObjects = mExternal.FjObjects.ToList();
            InitializeUnitsConfig();
            RestoreUserConfig(userMBSObjects, userFJObjects);
        }

        #endregion

        /// <summary>
        /// Creates the Modbus and FJ halves of one indoor unit with matching ConfigIDs starting at
        /// configID, or appended at the end when configID is -1. Both halves must call the same
        /// signals in the same order, and the consumption block must follow the same mode
        /// selection, so the ConfigIDs of both lists line up.
        /// </summary>
        private void CreateIndoorSignalsWithParams(FjAirUnit newUnit, int configID, bool medEnabled)
        {
            //CreateFJSignals
            int idxConfigOffset;
            // -1 appends after the current Modbus objects; CreateUnitSignals passes a ConfigID of
            // 0 or more.
            if (configID == -1)
            {
                idxConfigOffset = mInternal.MbsObjects.Count;
            }
            else
            {
                idxConfigOffset = configID;
            }
            // The unit's Index, not its list position, is stored on each signal.
            int indexUnit = newUnit.Index;
            // -1 means no dedicated slave. In MULTIPLE mode the unit's slave is looked up, and
            // GetAddressFromSignal then uses offsets only.
            int slaveIndex = -1;
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                slaveIndex = GetSlaveIndex(indexUnit);
            }
            //MBSObject
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_ONOFF, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 14, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_MODE, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 7, false);
            // Exactly one fan speed signal is created, which keeps the count at COUNT_IU_SIGNALS.
            if (!medEnabled)
            {
                CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_FANSPEED, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 8, false);
            }
            else
            {
                CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_FANSPEED_MED, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 9, false);
            }
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_VANEPOS_UD, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 10, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_VANEPOS_LR, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 11, false);
            // The setpoint and limit signals use format 1 where most others use 0, and conversion
            // 12, the arithmetic operation with -1 in InitializeConversions.
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_SETPOINT, idxConfigOffset++, 16, 1, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 12, false);
            // Ambient temperature is read-only and has no conversion (-1).
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_AMBTEMP, idxConfigOffset++, 16, 1, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_TEMPLIMIT, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_HEAT_SETP_UPLIM, idxConfigOffset++, 16, 1, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 12, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM, idxConfigOffset++, 16, 1, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 12, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_COOL_SETP_UPLIM, idxConfigOffset++, 16, 1, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 12, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_COOL_SETP_LOWLIM, idxConfigOffset++, 16, 1, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 12, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_AUTO_SETP_UPLIM, idxConfigOffset++, 16, 1, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 12, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM, idxConfigOffset++, 16, 1, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, 12, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_UNITERROR, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_ERRORCODE, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_FILTERALARM, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, -1, false);
            // The alarm reset is a trigger and uses conversion 13, which InitializeConversions
            // points at remapping 12.
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_ALARM_RST, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, false, slaveIndex, 13, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_COMMERROR, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_EMGCY, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_RCALLOW_FULL, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_RCALLOW_ONOFF, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_RCALLOW_MODE, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_RCALLOW_SETP, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_IU_THERMOOFF, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, false, slaveIndex, -1, false);
            if (mExternal.ConsumptionFunc.Enabled == true)
            {
                // The conversion ID is only set for kWh values. For Wh it stays -1.
                int conversionMultiply = -1;
                if (mExternal.ConsumptionFunc.Units == MeterUnits.KWH)
                {
                    // 15 selects the arithmetic operation that InitializeConversions creates with
                    // 3 as its third argument.
                    conversionMultiply = 15;
                }
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ONE_OPERATING_MODE)
                {
                    // The length argument is the value of SIG_MBS_FJ_CONSUM_YESTERDAY_COOL, 32,
                    // where the other signals pass 16; this agrees with the two-register
                    // consumption slots in GetAddressFromSignal.
                    CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_CONSUM_YESTERDAY, idxConfigOffset++, SIG_MBS_FJ_CONSUM_YESTERDAY_COOL, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, conversionMultiply, false);
                    CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_CONSUM_TODAY, idxConfigOffset++, SIG_MBS_FJ_CONSUM_YESTERDAY_COOL, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, conversionMultiply, false);
                    CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_CONSUM_TOTAL, idxConfigOffset++, SIG_MBS_FJ_CONSUM_YESTERDAY_COOL, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, conversionMultiply, false);
                }
                else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
                {
                    // Heat values come first and cool values after them; the FJ block below keeps
                    // the same order so ConfigIDs pair up.
                    CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_CONSUM_YESTERDAY_HEAT, idxConfigOffset++, SIG_MBS_FJ_CONSUM_YESTERDAY_COOL, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, conversionMultiply, false);
                    CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_CONSUM_TODAY_HEAT, idxConfigOffset++, SIG_MBS_FJ_CONSUM_YESTERDAY_COOL, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, conversionMultiply, false);
                    CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_CONSUM_TOTAL_HEAT, idxConfigOffset++, SIG_MBS_FJ_CONSUM_YESTERDAY_COOL, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, conversionMultiply, false);

                    CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_CONSUM_YESTERDAY_COOL, idxConfigOffset++, SIG_MBS_FJ_CONSUM_YESTERDAY_COOL, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, conversionMultiply, false);
                    CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_CONSUM_TODAY_COOL, idxConfigOffset++, SIG_MBS_FJ_CONSUM_YESTERDAY_COOL, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, conversionMultiply, false);
                    CreateFJMBSObject(indexUnit, -1, SIG_MBS_FJ_CONSUM_TOTAL_COOL, idxConfigOffset++, SIG_MBS_FJ_CONSUM_YESTERDAY_COOL, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, conversionMultiply, false);
                }
            }
            //FJObject
            if (configID == -1)
            {
                // The FJ side restarts from the same ConfigID, so Modbus and FJ objects created in
                // matching order share ConfigIDs.
                idxConfigOffset = mExternal.FjObjects.Count;
            }
            else
            {
                idxConfigOffset = configID;
            }
            // Arguments are evaluated left to right, so both ConfigID arguments get the same value
            // before the increment. The eighth argument is the SIG_ index that pairs with the
            // Modbus object.
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 1, SIG_MBS_FJ_IU_ONOFF, true, 14, true);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 3, SIG_MBS_FJ_IU_MODE, true, 7, true);
            if (!medEnabled)
            {
                mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 5, SIG_MBS_FJ_IU_FANSPEED, true, 8, true);
            }
            else
            {
                mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 5, SIG_MBS_FJ_IU_FANSPEED_MED, true, 9, true);
            }
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 7, SIG_MBS_FJ_IU_VANEPOS_UD, true, 10, true);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 9, SIG_MBS_FJ_IU_VANEPOS_LR, true, 11, true);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 11, SIG_MBS_FJ_IU_SETPOINT, true, 12, true);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 13, SIG_MBS_FJ_IU_AMBTEMP, true, 12, true);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 23, SIG_MBS_FJ_IU_TEMPLIMIT, true, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 35, SIG_MBS_FJ_IU_HEAT_SETP_UPLIM, true, 12, true);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 33, SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM, true, 12, true);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 31, SIG_MBS_FJ_IU_COOL_SETP_UPLIM, true, 12, true);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 29, SIG_MBS_FJ_IU_COOL_SETP_LOWLIM, true, 12, true);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 27, SIG_MBS_FJ_IU_AUTO_SETP_UPLIM, true, 12, true);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 25, SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM, true, 12, true);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 21, SIG_MBS_FJ_IU_UNITERROR, true, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 22, SIG_MBS_FJ_IU_ERRORCODE, true, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 19, SIG_MBS_FJ_IU_FILTERALARM, true, -1, false);
            // Among the indoor FJ objects, only this one passes false as the sixth argument; its
            // Modbus partner is the TRIGGER alarm reset.
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, false, 18, SIG_MBS_FJ_IU_ALARM_RST, true, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 0, SIG_MBS_FJ_IU_COMMERROR, true, 13, true);
            // The external signal number for this entry is the SIG_ constant itself (20).
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, SIG_MBS_FJ_IU_EMGCY, SIG_MBS_FJ_IU_EMGCY, true, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 40, SIG_MBS_FJ_IU_RCALLOW_FULL, true, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 41, SIG_MBS_FJ_IU_RCALLOW_ONOFF, true, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 42, SIG_MBS_FJ_IU_RCALLOW_MODE, true, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 43, SIG_MBS_FJ_IU_RCALLOW_SETP, true, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 16, SIG_MBS_FJ_IU_THERMOOFF, true, -1, false);
            if (mExternal.ConsumptionFunc.Enabled == true)
            {
                int dataType = -1;
                if (mExternal.ConsumptionFunc.Units == MeterUnits.KWH)
                {
                    dataType = 15; //I32
                }
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ONE_OPERATING_MODE)
                {
                    // The FJ consumption objects follow the same single or heat/cool choice as the
                    // Modbus block above.
                    mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 53, SIG_MBS_FJ_CONSUM_YESTERDAY, true, dataType, true);
                    mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 52, SIG_MBS_FJ_CONSUM_TODAY, true, dataType, true);
                    mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 51, SIG_MBS_FJ_CONSUM_TOTAL, true, dataType, true);
                }
                else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
                {

                    mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 47, SIG_MBS_FJ_CONSUM_YESTERDAY_HEAT, true, dataType, true);
                    mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 46, SIG_MBS_FJ_CONSUM_TODAY_HEAT, true, dataType, true);
                    mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 45, SIG_MBS_FJ_CONSUM_TOTAL_HEAT, true, dataType, true);
                    mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 50, SIG_MBS_FJ_CONSUM_YESTERDAY_COOL, true, dataType, true);
                    mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 49, SIG_MBS_FJ_CONSUM_TODAY_COOL, true, dataType, true);
                    mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 48, SIG_MBS_FJ_CONSUM_TOTAL_COOL, true, dataType, true);
                }
            }
        }

        /// <summary>
        /// Returns the index in MbSlavesArray of the slave that serves a unit, or -1 if none
        /// matches. Slave addresses are laid out as SlaveNumber for the general slave, then the
        /// enabled outdoor units, then the indoor units. This mirrors InitializeMbSlaves after
        /// shifting by SlaveNumber.
        /// </summary>
        private int GetSlaveIndex(int unitIdx, bool isIndoor = true)
        {
            // Broadcast or general signals always belong to the first slave.
            if (unitIdx == -1)
            {
                return 0;
            }
            int slaveAddress;
            // Distinct drops repeated Index values so each outdoor unit is counted once.
            List<int> enabledOUnits = mExternal.AirUnits.Where(x => x.Enabled && !x.IsIndoor).Select(x => x.Index).Distinct().ToList();
            if (!isIndoor)
            {

                // Example: the second enabled outdoor unit is at position 1, which gives address 1
                // + 1 + SlaveNumber.
                slaveAddress = enabledOUnits.FindIndex(x => x == unitIdx); //OU always before IU
            }
            else
            {
                // For an indoor unit, the position is taken among enabled indoor units, and then the
                // enabled outdoor count is added. Example: with SlaveNumber 10, two enabled
                // outdoor units and a unit at enabled position 3, the lookup address is 3 + 2 + 1
                // + 10 = 16.
                slaveAddress = mExternal.AirUnits.Where(x => x.Enabled && x.IsIndoor).ToList().FindIndex(x => x.Index == unitIdx);
                slaveAddress += enabledOUnits.Count;
            }
            slaveAddress += 1;

            slaveAddress += mInternal.SlaveNumber;//General
            return mInternal.MbSlavesArray.FindIndex(x => x.Address == slaveAddress);
        }

        /// <summary>
        /// Four outdoor signals, matching COUNT_OU_SIGNALS. The last call does not increment, so
        /// the offset ends on the final ConfigID.
        /// </summary>
        private void CreateOutdoorSignalsWithParams(FjAirUnit newUnit, int configID = -1)
        {
            //CreateFJSignals
            int idxConfigOffset;
            if (configID == -1)
            {
                idxConfigOffset = mInternal.MbsObjects.Count;
            }
            else
            {
                idxConfigOffset = configID;
            }

            // The unit's Index is stored on each signal, as for indoor units.
            int indexUnit = newUnit.Index;
            int slaveIndex = -1;
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                // false tells GetSlaveIndex to use the outdoor position.
                slaveIndex = GetSlaveIndex(indexUnit, false);
            }
            // The unit index goes into the outdoor argument. All four signals are read-only and
            // have no conversion.
            CreateFJMBSObject(-1, indexUnit, SIG_MBS_FJ_OU_S_CAPACITYSAVE, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(-1, indexUnit, SIG_MBS_FJ_OU_S_FORCEDOFF, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(-1, indexUnit, SIG_MBS_FJ_OU_S_ERROR, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, -1, false);
            CreateFJMBSObject(-1, indexUnit, SIG_MBS_FJ_OU_S_ERRORCODE, idxConfigOffset, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, false, slaveIndex, -1, false);

            //FJOBject
            if (configID == -1)
            {
                // The FJ objects reuse the same starting ConfigID as the Modbus objects above.
                idxConfigOffset = mExternal.FjObjects.Count;
            }
            else
            {
                idxConfigOffset = configID;
            }
            // The ninth argument is true for every indoor FJ object and false here and in the
            // general block.
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 1, SIG_MBS_FJ_OU_S_CAPACITYSAVE, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 3, SIG_MBS_FJ_OU_S_FORCEDOFF, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, indexUnit, false, true, true, 6, SIG_MBS_FJ_OU_S_ERROR, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset, indexUnit, false, true, true, 7, SIG_MBS_FJ_OU_S_ERRORCODE, false, -1, false);
        }

        /// <summary>
        /// The general block has 17 broadcast signals, matching COUNT_GENERAL_SIGNALS. They are
        /// flagged virtual and use unit -1 on both sides, which is what isBroadcast detects.
        /// </summary>
        private void CreateGeneralSignalsWithParams(int configID = -1)
        {
            int idxConfigOffset;
            if (configID == -1)
            {
                idxConfigOffset = mInternal.MbsObjects.Count;
            }
            else
            {
                idxConfigOffset = configID;
            }
            int slaveIndex = -1;
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                // GetSlaveIndex(-1) returns 0, the General slave.
                slaveIndex = GetSlaveIndex(-1, true);
            }
            
            // Both unit indexes are -1, so each signal is broadcast, and unless a custom address
            // is stored its address is its own index, 0 to 16.
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_GATEWAYES, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READWRITE, true, true, slaveIndex, -1, false);

            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_S_ERROR, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, true, slaveIndex, -1, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_S_ERRORCODE, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.READ, true, true, slaveIndex, -1, false);
            // The commands are TRIGGER objects. Their conversion IDs 0 to 6 select the
            // single-entry remappings of the same numbers.
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_ON, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 2, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_OFF, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 0, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_MODE_AUTO, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 1, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_MODE_HEAT, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 2, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_MODE_DRY, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 3, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_MODE_FAN, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 4, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_MODE_COOL, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 0, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_FANSPEED_AUTO, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 3, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_FANSPEED_QUIET, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 1, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_FANSPEED_LOW, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 0, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_FANSPEED_MEDLOW, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 5, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_FANSPEED_MEDHIGH, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 6, false);
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_FANSPEED_HIGH, idxConfigOffset++, 16, 0, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 2, false);
            // The general setpoint uses format 1 and conversion 12, like the indoor setpoint.
            CreateFJMBSObject(-1, -1, SIG_MBS_FJ_ALL_C_SETPOINT, idxConfigOffset, 16, 1, Byte.MaxValue, (int)MbsReadWrite.TRIGGER, true, true, slaveIndex, 12, false);

            //FJOBjects
            if (configID == -1)
            {
                idxConfigOffset = mExternal.FjObjects.Count;
            }
            else
            {
                idxConfigOffset = configID;
            }
            // These general FJ objects are the ones created with unit -1 and true as the fourth
            // argument.
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, true, 0, SIG_MBS_FJ_ALL_GATEWAYES, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, true, 2, SIG_MBS_FJ_ALL_S_ERROR, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, true, 3, SIG_MBS_FJ_ALL_S_ERRORCODE, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 4, SIG_MBS_FJ_ALL_C_ON, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 4, SIG_MBS_FJ_ALL_C_OFF, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 5, SIG_MBS_FJ_ALL_C_MODE_AUTO, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 5, SIG_MBS_FJ_ALL_C_MODE_HEAT, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 5, SIG_MBS_FJ_ALL_C_MODE_DRY, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 5, SIG_MBS_FJ_ALL_C_MODE_FAN, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 5, SIG_MBS_FJ_ALL_C_MODE_COOL, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 6, SIG_MBS_FJ_ALL_C_FANSPEED_AUTO, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 6, SIG_MBS_FJ_ALL_C_FANSPEED_QUIET, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 6, SIG_MBS_FJ_ALL_C_FANSPEED_LOW, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 6, SIG_MBS_FJ_ALL_C_FANSPEED_MEDLOW, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 6, SIG_MBS_FJ_ALL_C_FANSPEED_MEDHIGH, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset++, -1, true, true, false, 6, SIG_MBS_FJ_ALL_C_FANSPEED_HIGH, false, -1, false);
            mExternal.CreateFJObject(idxConfigOffset, idxConfigOffset, -1, true, true, false, 7, SIG_MBS_FJ_ALL_C_SETPOINT, false, -1, false);
        }

        /// <summary>
        /// Builds one Modbus object from the signal tables: the description is the signal name plus
        /// its allowed values in brackets, the enabled flag comes from the address store and the
        /// address from GetAddressFromSignal. The ConfigID is passed twice, as in the FJ calls.
        /// </summary>
        private void CreateFJMBSObject(int unitIdx,
            int OuIndex,
            int idxSignal,
            int idxConfigOffset,
            int lenBits,
            int format,
            int bit,
            int readWrite,
            bool isFixed,
            bool isVirtual,
            int slaveIndex,
            int conversionID = -1,
            bool conversionInverted = false)
        {

            // Only signals with both unit indexes at -1, the general block, are broadcast.
            bool isBroadcast = unitIdx == -1 && OuIndex == -1;
            // The enabled state comes from the address store, so the choices the user made earlier
            // survive when signals are regenerated.
            bool isActive = AddressesStorer.GetActiveFromUnit(true, idxSignal, unitIdx, OuIndex, -1);
            // Example: indoor on/off is described as "On/Off (0-Off, 1-On)", while a general error
            // signal with no allowed values becomes "Gateway error ()".
            mInternal.CreateMBSObject(idxConfigOffset,
                idxConfigOffset,
                GetSignalName(unitIdx, OuIndex, idxSignal) + " (" + GetAllowedValues(unitIdx, OuIndex, idxSignal) + ")",
                isActive,
                lenBits,
                format,
                GetAddressFromSignal(idxSignal, unitIdx, OuIndex, slaveIndex),
                bit,
                readWrite,
                isFixed,
                isVirtual,
                isBroadcast,
                conversionID,
                conversionInverted,
                -1);
        }

        /// <summary>
        /// Works out the Modbus register for a signal. In CUSTOM address mode, an address the user
        /// stored for this signal and unit is used first. Otherwise the fixed layout applies.
        /// Indoor signals get (indoor position + 1) * 100 + offset, so the second indoor unit's
        /// setpoint (offset 5) is 205. Outdoor signals get (outdoor position + 1) * 25 + 10000 +
        /// signal, so the first outdoor unit's error code (3) is 10028. General signals use their
        /// own index. When the signal has its own slave (slaveIndex != -1), only the offset or the
        /// index is used, because each unit then has its own address space.
        /// </summary>
        private int GetAddressFromSignal(int signalIndex, int unitIdx, int ouIndex, int slaveIndex)
        {
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM)
            {
                // The store is looked up by signal, indoor unit, outdoor unit and a port of -1.
                if (AddressesStorer.Contains(signalIndex, unitIdx, ouIndex, -1, true))
                {
                    // Addresses are stored as text by StoreUserAddress and converted back here.
                    return Convert.ToInt32(AddressesStorer.GetAddress(signalIndex, unitIdx, ouIndex, -1));
                }
            }
            int address;
            if (unitIdx != -1) //If a indoor
            {
                // Offsets 0 to 24 are the per-unit signals in table order. Both fan speed variants
                // share offset 2 because a unit only ever has one of them.
                int signal = 0;
                switch (signalIndex)
                {
                    //Signals 0-7
                    case SIG_MBS_FJ_IU_ONOFF:
                        signal = 0;
                        break;
                    case SIG_MBS_FJ_IU_MODE:
                        signal = 1;
                        break;
                    case SIG_MBS_FJ_IU_FANSPEED:
                        signal = 2;
                        break;
                    case SIG_MBS_FJ_IU_FANSPEED_MED:
                        signal = 2;
                        break;
                    case SIG_MBS_FJ_IU_VANEPOS_UD:
                        signal = 3;
                        break;
                    case SIG_MBS_FJ_IU_VANEPOS_LR:
                        signal = 4;
                        break;
                    case SIG_MBS_FJ_IU_SETPOINT:
                        signal = 5;
                        break;
                    case SIG_MBS_FJ_IU_AMBTEMP:
                        signal = 6;
                        break;
                    //Signals 8-15
                    case SIG_MBS_FJ_IU_TEMPLIMIT:
                        signal = 7;
                        break;
                    case SIG_MBS_FJ_IU_HEAT_SETP_UPLIM:
                        signal = 8;
                        break;
                    case SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM:
                        signal = 9;
                        break;
                    case SIG_MBS_FJ_IU_COOL_SETP_UPLIM:
                        signal = 10;
                        break;
                    case SIG_MBS_FJ_IU_COOL_SETP_LOWLIM:
                        signal = 11;
                        break;
                    case SIG_MBS_FJ_IU_AUTO_SETP_UPLIM:
                        signal = 12;
                        break;
                    case SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM:
                        signal = 13;
                        break;
                    case SIG_MBS_FJ_IU_UNITERROR:
                        signal = 14;
                        break;
                    //Signals 16-23
                    case SIG_MBS_FJ_IU_ERRORCODE:
                        signal = 15;
                        break;
                    case SIG_MBS_FJ_IU_FILTERALARM:
                        signal = 16;
                        break;
                    case SIG_MBS_FJ_IU_ALARM_RST:
                        signal = 17;
                        break;
                    case SIG_MBS_FJ_IU_COMMERROR:
                        signal = 18;
                        break;
                    case SIG_MBS_FJ_IU_EMGCY:
                        signal = 19;
                        break;
                    case SIG_MBS_FJ_IU_RCALLOW_FULL:
                        signal = 20;
                        break;
                    case SIG_MBS_FJ_IU_RCALLOW_ONOFF:
                        signal = 21;
                        break;
                    case SIG_MBS_FJ_IU_RCALLOW_MODE:
                        signal = 22;
                        break;
                    //Signals 24-34
                    case SIG_MBS_FJ_IU_RCALLOW_SETP:
                        signal = 23;
                        break;
                    case SIG_MBS_FJ_IU_THERMOOFF:
                        signal = 24;
                        break;
                    // Consumption offsets advance by two (25, 27, 29 and so on), so each
                    // consumption value has a two-register slot. In KWH mode these signals use
                    // data type 15, which the code elsewhere marks as I32. Keep this stride if a
                    // signal is added, or the values will overlap.
                    case SIG_MBS_FJ_CONSUM_YESTERDAY:
                        signal = 25;
                        break;
                    case SIG_MBS_FJ_CONSUM_TODAY:
                        signal = 27;
                        break;
                    case SIG_MBS_FJ_CONSUM_TOTAL:
                        signal = 29;
                        break;
                    case SIG_MBS_FJ_CONSUM_YESTERDAY_HEAT:
                        signal = 31;
                        break;
                    case SIG_MBS_FJ_CONSUM_TODAY_HEAT:
                        signal = 33;
                        break;
                    case SIG_MBS_FJ_CONSUM_TOTAL_HEAT:
                        signal = 35;
                        break;
                    case SIG_MBS_FJ_CONSUM_YESTERDAY_COOL:
                        signal = 37;
                        break;
                    case SIG_MBS_FJ_CONSUM_TODAY_COOL:
                        signal = 39;
                        break;
                    case SIG_MBS_FJ_CONSUM_TOTAL_COOL:
                        signal = 41;
                        break;
                }

                if (slaveIndex == -1)
                {
                    // Position counts indoor units only, in AirUnits order, including disabled
                    // ones. Adding or removing any indoor unit before this one therefore shifts
                    // this unit's fixed addresses by 100.
                    int newIdx = (mExternal.AirUnits.Where(x => x.IsIndoor).ToList().IndexOf(mExternal.AirUnits.Find(x => x.Index == unitIdx))) + 1;
                    // Example: the third indoor entry in AirUnits (position 2) reading ambient
                    // temperature (offset 6) gets 3 * 100 + 6 = 306.
                    address = newIdx * 100 + signal;
                }
                else
                {
                    // With its own slave the unit's registers start at 0, so the same offsets
                    // repeat on each slave.
                    address = signal;
                }
            }
            else if (ouIndex != -1)
            {
                if (slaveIndex == -1)
                {
                    //Signals 0-3
                    int newIdx = (mExternal.AirUnits.Where(x => !x.IsIndoor).ToList().IndexOf(mExternal.AirUnits.Find(x => x.Index == ouIndex))) + 1;
                    // Outdoor blocks are 25 registers wide, starting above 10000, so they stay
                    // clear of the indoor blocks as long as there are fewer than 100 indoor
                    // positions.
                    address = newIdx * 25 + 10000 + signalIndex;
                }
                else
                {
                    // The outdoor signal index is used as the register directly when the unit has
                    // its own slave.
                    address = signalIndex;
                }
            }
            else
            {
                // General signals use their own index in every slave mode.
                address = signalIndex;
            }
            return address;
        }

        /// <summary>
        /// Returns the allowed-values text used in descriptions and the internal tooltip. Both
        /// indexes -1 means general, an outdoor index means outdoor, and anything else is indoor.
        /// Combinations with no matching case give an empty string.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalIndex)
        {
            if (iuIndex == -1 && ouIndex == -1)
            {
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_ALL_GATEWAYES:
                        return "0-Disable energy saving, 1-Enable energy saving";
                    case SIG_MBS_FJ_ALL_S_ERROR:
                        return "";
                    case SIG_MBS_FJ_ALL_S_ERRORCODE:
                        return "";
                    case SIG_MBS_FJ_ALL_C_ON:
                        return "1-Set the units On";
                    case SIG_MBS_FJ_ALL_C_OFF:
                        return "1-Set the units Off";
                    case SIG_MBS_FJ_ALL_C_MODE_AUTO:
                        return "1-Set Auto Mode";
                    case SIG_MBS_FJ_ALL_C_MODE_HEAT:
                        return "1-Set Heat Mode";
                    case SIG_MBS_FJ_ALL_C_MODE_DRY:
                        return "1-Set Dry Mode";
                    case SIG_MBS_FJ_ALL_C_MODE_FAN:
                        return "1-Set Fan Mode";
                    case SIG_MBS_FJ_ALL_C_MODE_COOL:
                        return "1-Set Cool Mode";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_AUTO:
                        return "1-Set Fan Speed Auto";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_QUIET:
                        return "1-Set Fan Speed Quiet";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_LOW:
                        return "1-Set Fan Speed Low";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_MEDLOW:
                        return "1-Set Fan Speed Med-Low";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_MEDHIGH:
                        return "1-Set Fan Speed Med-High";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_HIGH:
                        return "1-Set Fan Speed High";
                    case SIG_MBS_FJ_ALL_C_SETPOINT:
                        // Temperature texts follow TemperatureCelsius when the description is
                        // built, so a scale change needs a regenerate to show up.
                        return mExternal.TemperatureCelsius ? "x10ºC" : "x10ºF";
                }
            }
            else if (ouIndex != -1)
            {
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_OU_S_CAPACITYSAVE:
                        return "0-Not set, 1-100%,2-90%,3-80%,4-70%,5-60%,6-50%,7-40%";
                    case SIG_MBS_FJ_OU_S_FORCEDOFF:
                        return "0-Not forced, 1-Forced off";
                    case SIG_MBS_FJ_OU_S_ERROR:
                        return "0-No error, 1-Error";
                    case SIG_MBS_FJ_OU_S_ERRORCODE:
                        return "0-No error, X-Error";
                }
            }
            else
            {
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_IU_ONOFF:
                        return "0-Off, 1-On";
                    case SIG_MBS_FJ_IU_MODE:
                        return "0-Auto,1-Heat,2-Dry,3-Fan,4-Cool";
                    case SIG_MBS_FJ_IU_FANSPEED:
                        return "0-Auto,1-Quiet,2-Low,3-Med,4-High";
                    case SIG_MBS_FJ_IU_FANSPEED_MED:
                        return "0-Auto,1-Quiet,2-Low,3-Med-Low,4-Med-High,5-High";
                    case SIG_MBS_FJ_IU_VANEPOS_UD:
                        return "1-Pos1,2-Pos2,3-Pos3,4-Pos4,10-Swing";
                    case SIG_MBS_FJ_IU_VANEPOS_LR:
                        return "1-Pos1,2-Pos2,3-Pos3,4-Pos4,5-Pos5,10-Swing";
                    case SIG_MBS_FJ_IU_SETPOINT:
                        return mExternal.TemperatureCelsius ? "x10ºC" : "x10ºF";
                    case SIG_MBS_FJ_IU_AMBTEMP:
                        return mExternal.TemperatureCelsius ? "0..63,5ºC" : "32..147ºF";
                    case SIG_MBS_FJ_IU_TEMPLIMIT:
                        return "0-Invalid, 1-Valid";
                    case SIG_MBS_FJ_IU_HEAT_SETP_UPLIM:
                    case SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM:
                    case SIG_MBS_FJ_IU_COOL_SETP_UPLIM:
                    case SIG_MBS_FJ_IU_COOL_SETP_LOWLIM:
                    case SIG_MBS_FJ_IU_AUTO_SETP_UPLIM:
                    case SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM:
                        return mExternal.TemperatureCelsius ? "10..30ºC" : "50..86ºF";
                    case SIG_MBS_FJ_IU_UNITERROR:
                        return "0-No error, 1-Error";
                    case SIG_MBS_FJ_IU_ERRORCODE:
                        return "0-No Error,X-Error";
                    case SIG_MBS_FJ_IU_FILTERALARM:
                        return "0-Normal,1-Alarm";
                    case SIG_MBS_FJ_IU_ALARM_RST:
                        return "1-Reset";
                    case SIG_MBS_FJ_IU_COMMERROR:
                        return "0-No error,1-Error";
                    case SIG_MBS_FJ_IU_EMGCY:
                        return "0-Off,1-On";
                    case SIG_MBS_FJ_IU_RCALLOW_FULL:
                        return "0-Allow,1-Not allow";
                    case SIG_MBS_FJ_IU_RCALLOW_ONOFF:
                        return "0-Allow,1-Not allow";
                    case SIG_MBS_FJ_IU_RCALLOW_MODE:
                        return "0-Allow,1-Not allow";
                    case SIG_MBS_FJ_IU_RCALLOW_SETP:
                        return "0-Allow,1-Not allow";
                    case SIG_MBS_FJ_IU_THERMOOFF:
                        return "0-Thermo Off,1-Thermo On";
                    case SIG_MBS_FJ_CONSUM_YESTERDAY:
                    case SIG_MBS_FJ_CONSUM_TODAY:
                    case SIG_MBS_FJ_CONSUM_TOTAL:
                    case SIG_MBS_FJ_CONSUM_YESTERDAY_HEAT:
                    case SIG_MBS_FJ_CONSUM_TODAY_HEAT:
                    case SIG_MBS_FJ_CONSUM_TOTAL_HEAT:
                    case SIG_MBS_FJ_CONSUM_YESTERDAY_COOL:
                    case SIG_MBS_FJ_CONSUM_TODAY_COOL:
                    case SIG_MBS_FJ_CONSUM_TOTAL_COOL:
                        // The consumption unit text follows ConsumptionFunc.Units.
                        return mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? "kWh" : "Wh";


                }
            }
            return "";
        }

        /// <summary>
        /// Uses the same three-way split as GetAllowedValues. Both fan speed variants share one
        /// name and are told apart by their allowed values.
        /// </summary>
        private string GetSignalName(int iuIndex, int ouIndex, int signalIndex)
        {
            if (iuIndex == -1 && ouIndex == -1)
            {
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_ALL_GATEWAYES:
                        return "Gateway ES";
                    case SIG_MBS_FJ_ALL_S_ERROR:
                        return "Gateway error";
                    case SIG_MBS_FJ_ALL_S_ERRORCODE:
                        return "Gateway error code";
                    case SIG_MBS_FJ_ALL_C_ON:
                        return "On (all the units)";
                    case SIG_MBS_FJ_ALL_C_OFF:
                        return "Off (all the units)";
                    case SIG_MBS_FJ_ALL_C_MODE_AUTO:
                        return "Operation Mode Auto (all the units)";
                    case SIG_MBS_FJ_ALL_C_MODE_HEAT:
                        return "Operation Mode Heat (all the units)";
                    case SIG_MBS_FJ_ALL_C_MODE_DRY:
                        return "Operation Mode Dry (all the units)";
                    case SIG_MBS_FJ_ALL_C_MODE_FAN:
                        return "Operation Mode Fan (all the units)";
                    case SIG_MBS_FJ_ALL_C_MODE_COOL:
                        return "Operation Mode Cool (all the units)";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_AUTO:
                        return "Fan Speed Auto (all the units)";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_QUIET:
                        return "Fan Speed Quiet (all the units)";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_LOW:
                        return "Fan Speed Low (all the units)";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_MEDLOW:
                        return "Fan Speed Med-Low (all the units)";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_MEDHIGH:
                        return "Fan Speed Med-High (all the units)";
                    case SIG_MBS_FJ_ALL_C_FANSPEED_HIGH:
                        return "Fan Speed High (all the units)";
                    case SIG_MBS_FJ_ALL_C_SETPOINT:
                        return "Temperature Setpoint (all units)";
                }
            }
            else if (ouIndex != -1)
            {
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_OU_S_CAPACITYSAVE:
                        return "Capacity save";
                    case SIG_MBS_FJ_OU_S_FORCEDOFF:
                        return "Forced Off";
                    case SIG_MBS_FJ_OU_S_ERROR:
                        return "Error";
                    case SIG_MBS_FJ_OU_S_ERRORCODE:
                        return "Error code";
                }
            }
            else
            {
                switch (signalIndex)
                {
                    case SIG_MBS_FJ_IU_ONOFF:
                        return "On/Off";
                    case SIG_MBS_FJ_IU_MODE:
                        return "Operation Mode";
                    case SIG_MBS_FJ_IU_FANSPEED:
                        return "Fan Speed";
                    case SIG_MBS_FJ_IU_FANSPEED_MED:
                        return "Fan Speed";
                    case SIG_MBS_FJ_IU_VANEPOS_UD:
                        return "Vane Position U-D";
                    case SIG_MBS_FJ_IU_VANEPOS_LR:
                        return "Vane Position L-R";
                    case SIG_MBS_FJ_IU_SETPOINT:
                        return "Temperature Setpoint";
                    case SIG_MBS_FJ_IU_AMBTEMP:
                        return "Ambient Temperature (x10)";
                    case SIG_MBS_FJ_IU_TEMPLIMIT:
                        return "Temperature Limit Valid";
                    case SIG_MBS_FJ_IU_HEAT_SETP_UPLIM:
                        return "Heat Setpoint Up Limit (x10)";
                    case SIG_MBS_FJ_IU_HEAT_SETP_LOWLIM:
                        return "Heat Setpoint Low Limit (x10)";
                    case SIG_MBS_FJ_IU_COOL_SETP_UPLIM:
                        return "Cool Setpoint Up Limit (x10)";
                    case SIG_MBS_FJ_IU_COOL_SETP_LOWLIM:
                        return "Cool Setpoint Low Limit (x10)";
                    case SIG_MBS_FJ_IU_AUTO_SETP_UPLIM:
                        return "Auto Setpoint Up Limit (x10)";
                    case SIG_MBS_FJ_IU_AUTO_SETP_LOWLIM:
                        return "Auto Setpoint Low Limit (x10)";
                    case SIG_MBS_FJ_IU_UNITERROR:
                        return "Unit Error";
                    case SIG_MBS_FJ_IU_ERRORCODE:
                        return "Unit Error code";
                    case SIG_MBS_FJ_IU_FILTERALARM:
                        return "Filter Alarm";
                    case SIG_MBS_FJ_IU_ALARM_RST:
                        return "Filter Alarm Reset";
                    case SIG_MBS_FJ_IU_COMMERROR:
                        return "Communication Error IU";
                    case SIG_MBS_FJ_IU_EMGCY:
                        return "Emergency";
                    case SIG_MBS_FJ_IU_RCALLOW_FULL:
                        return "Allow full control from RC";
                    case SIG_MBS_FJ_IU_RCALLOW_ONOFF:
                        return "Allow On/Off from RC";
                    case SIG_MBS_FJ_IU_RCALLOW_MODE:
                        return "Allow Mode from RC";
                    case SIG_MBS_FJ_IU_RCALLOW_SETP:
                        return "Allow Setpoint from RC";
                    case SIG_MBS_FJ_IU_THERMOOFF:
                        return "Thermo Off";
                    case SIG_MBS_FJ_CONSUM_YESTERDAY:
                        return "Consumption Yesterday";
                    case SIG_MBS_FJ_CONSUM_TODAY:
                        return "Consumption Today";
                    case SIG_MBS_FJ_CONSUM_TOTAL:
                        return "Consumption Total";
                    case SIG_MBS_FJ_CONSUM_YESTERDAY_HEAT:
                        return "Consumption Yesterday Heat";
                    case SIG_MBS_FJ_CONSUM_TODAY_HEAT:
                        return "Consumption Today Heat";
                    case SIG_MBS_FJ_CONSUM_TOTAL_HEAT:
                        return "Consumption Total Heat";
                    case SIG_MBS_FJ_CONSUM_YESTERDAY_COOL:
                        return "Consumption Yesterday Cool";
                    case SIG_MBS_FJ_CONSUM_TODAY_COOL:
                        return "Consumption Today Cool";
                    case SIG_MBS_FJ_CONSUM_TOTAL_COOL:
                        return "Consumption Total Cool";
                }
            }
            return "";
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if(projVersion == new Version(0, 0, 0, 0) || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The sender is the list of units as saved, and Args[0] is the new list. Conversions and
        /// signals are regenerated, and then the saved enabled flags are mapped across to the new
        /// units.
        /// </summary>
        private void RecreateSignalsFromLegacy(object sender, MyEventArgs e)
        {
            List<FjAirUnit> oldUnits = (List<FjAirUnit>)sender;
            List<FjAirUnit> newUnits = (List<FjAirUnit>)e.Args[0];
            // The unit list is replaced by new units built from the new list before signals are
            // regenerated.
            mExternal.AirUnits = new List<FjAirUnit>();
            foreach (FjAirUnit unit in newUnits)
            {
                mExternal.AirUnits.Add(new FjAirUnit(unit));
            }
            // Conversions are reset before the signals are rebuilt.
            InitializeConversions();

            List<MbsObject> userMBSObjects = mInternal.MbsObjects.ToList();
            List<FJObject> userFJObjects = mExternal.FjObjects.ToList();
            // Unlike RecreateSignals, slaves are not rebuilt here.
            InitializeUnitsConfig();
            RestoreUserConfigLegacy(userMBSObjects, userFJObjects, oldUnits, newUnits);
        }

        /// <summary>
        /// A saved signal's unit is matched to a new unit by description, enabled state,
        /// refrigerant ID, unit ID and indoor flag. If no unit matches, the old unit ID is used as
        /// is. Only IsEnabled is carried over. Everything else comes from the regenerated signal.
        /// </summary>
        private void RestoreUserConfigLegacy(List<MbsObject> _userMBSObjects, List<FJObject> _userFJObjects, List<FjAirUnit> oldUnits, List<FjAirUnit> newUnits)
        {

            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                FjAirUnit oldUnit;
                FjAirUnit newUnit = null;
                // The saved AirUnitID is used as a position in oldUnits.
                int unitIdx = _userFJObjects[i].AirUnitID;
                if (unitIdx != -1)
                {
                    oldUnit = oldUnits[unitIdx];
                    newUnit = newUnits.Find(x =>
                    x.Description == oldUnit.Description &&
                    x.Enabled == oldUnit.Enabled &&
                    x.RefrigID == oldUnit.RefrigID &&
                    x.UnitID == oldUnit.UnitID &&
                    x.IsIndoor == oldUnit.IsIndoor);
                }
                int idx = -1;
                if (newUnit != null)
                {
                    // This match also checks the indoor flag, which RestoreUserConfig does not.
                    idx = mExternal.FjObjects.FindIndex(x =>
                           x.AirUnitID == newUnit.Index &&
                           x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex &&
                           x.SignalIndex == _userFJObjects[i].SignalIndex &&
                           x.IsIndoorSignal == _userFJObjects[i].IsIndoorSignal);
                }
                else
                {
                    idx = mExternal.FjObjects.FindIndex(x =>
                            x.AirUnitID == _userFJObjects[i].AirUnitID &&
                            x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex &&
                            x.SignalIndex == _userFJObjects[i].SignalIndex &&
                            x.IsIndoorSignal == _userFJObjects[i].IsIndoorSignal);
                }
                if (idx != -1)
                {
                    // A new MbsObject is built from the regenerated one, and only its enabled flag
                    // is changed before it replaces the entry.
                    MbsObject newMbsObj = new MbsObject(mInternal.MbsObjects[idx]);
                    newMbsObj.IsEnabled = _userMBSObjects[i].IsEnabled;
                    mInternal.MbsObjects[idx] = newMbsObj;
                }
            }
        }

        public override void RecreateSignals(Version projVersion)
        {
            // Conversions come first, then the snapshot, then the slaves, so GetSlaveIndex finds
            // slaves while the signals are regenerated.
            InitializeConversions();

            List<MbsObject> userMBSObjects = mInternal.MbsObjects.ToList();
            List<FJObject> userFJObjects = mExternal.FjObjects.ToList();
            InitializeMbSlaves();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }

            InitializeUnitsConfig();
            RestoreUserConfig(userMBSObjects, userFJObjects);
        }

        /// <summary>
        /// Matches signals by unit ID and both signal indexes. Signals that no longer exist are
        /// dropped, and new ones keep their defaults.
        /// </summary>
        private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<FJObject> _userFJObjects)
        {
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                // Example: a saved indoor setpoint of unit 3 is found by AirUnitID 3, its spec
                // index and its signal index, wherever it now sits in the list.
                int idx = mExternal.FjObjects.FindIndex(x =>
                       x.AirUnitID == _userFJObjects[i].AirUnitID &&
                       x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex &&
                       x.SignalIndex == _userFJObjects[i].SignalIndex);
                if (idx != -1)
                {
                    MbsObject newMbsObj = new MbsObject(mInternal.MbsObjects[idx]);
                    newMbsObj.IsEnabled = _userMBSObjects[i].IsEnabled;
                    mInternal.MbsObjects[idx] = newMbsObj;
                }
            }
        }

        /// <summary>
        /// Rebuilds the slave list from scratch. Slave 0 is "General", then one slave per enabled
        /// outdoor unit, then one per enabled indoor unit, with consecutive relative addresses.
        /// GetSlaveIndex and ReorderSlaveIndex both depend on this order.
        /// </summary>
        private void InitializeMbSlaves()
        {
            mInternal.MbSlavesArray = new List<MBSlave>();
            // The General slave takes relative address 0.
            mInternal.CreateMbSlave(0, "General"); //0
            int address = 1;
            foreach (FjAirUnit unit in mExternal.AirUnits)
            {
                if (unit.Enabled && !unit.IsIndoor)
                {
                    // Outdoor slaves are named "OU" plus the unit Index, and indoor slaves "IU"
                    // plus the Index.
                    mInternal.CreateMbSlave(address, "OU"+unit.Index);
                    address++;
                }
            }
            foreach (FjAirUnit unit in mExternal.AirUnits)
            {
                if (unit.Enabled && unit.IsIndoor)
                {
                    mInternal.CreateMbSlave(address, "IU" + unit.Index);
                    address++;
                }
            }
        }

        /// <summary>
        /// Gives every signal of an enabled unit the same slave index, in the same
        /// outdoor-then-indoor order that InitializeMbSlaves uses. It only applies when each unit
        /// has its own slave.
        /// </summary>
        private void ReorderSlaveIndex()
        {
            if (mInternal.SlaveAddressMode != SlaveAddressMode.MULTIPLE)
            {
                return;
            }
            // Index 0 is the General slave, so unit slaves start at 1.
            int slaveIdx = 1;
            foreach (FjAirUnit unit in mExternal.AirUnits.Where(x => x.Enabled && !x.IsIndoor))
            {
                // Only signals whose indoor flag matches the unit type are moved to this slave.
                foreach (FJObject obj in mExternal.FjObjects.Where(x => x.AirUnitID == unit.Index && x.IsIndoorSignal == false).ToList())
                {
                    // Find returns null if a FJ object has no Modbus twin with the same ConfigID.
                    // The two lists must stay paired by ConfigID.
                    mInternal.MbsObjects.Find(x => x.ConfigID == obj.ConfigID).SlaveIndex = slaveIdx;
                }
                slaveIdx++;
            }
            foreach (FjAirUnit unit in mExternal.AirUnits.Where(x => x.Enabled && x.IsIndoor))
            {
                foreach (FJObject obj in mExternal.FjObjects.Where(x => x.AirUnitID == unit.Index && x.IsIndoorSignal == true).ToList())
                {
                    mInternal.MbsObjects.Find(x => x.ConfigID == obj.ConfigID).SlaveIndex = slaveIdx;
                }
                slaveIdx++;
            }
        }

        /// <summary>
        /// Rebuilds the fixed conversion set. Operations 0 to 11 and 13 to 14 are lookup remaps
        /// pointing at the remapping with the third argument as index. Operations 12, 15 and 16 are
        /// arithmetic. The conversion IDs passed when signals are created refer to these IDs, so
        /// the numbering must not change.
        /// </summary>
        public void InitializeConversions()
        {
            // Operations and filters are cleared, so calling this again gives the same set.
            mOperations.Clear();
            mFilters.Clear();

            // Operations 0 to 6 point at the remapping of the same number and pass 4 as their
            // fourth argument; operations 7 to 11 pass 0.
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 7, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 8, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LUT_REMAP, 9, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.LUT_REMAP, 10, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(11, ConversionType.LUT_REMAP, 11, 0, 0, 0));
            // Operation 12 is arithmetic with -1 as its third argument; it is the conversion given
            // to the setpoint and limit signals.
            mOperations.Add(JalvirixConversion.CreateConversion(12, ConversionType.ARITH, -1, 1, 0, 0));
            // Operations 13 and 14 point at remappings 12 and 13. The alarm reset uses 13 and
            // indoor on/off uses 14.
            mOperations.Add(JalvirixConversion.CreateConversion(13, ConversionType.LUT_REMAP, 12, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(14, ConversionType.LUT_REMAP, 13, 0, 0, 0));
            // Operation 15 is the conversion given to consumption signals in kWh.
            mOperations.Add(JalvirixConversion.CreateConversion(15, ConversionType.ARITH, 3, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(16, ConversionType.ARITH, -3, 1, 0, 0));


            mRemappings.Clear();
            // Each remapping passes its entry count as the second argument, followed by two arrays
            // of that length. new float[1] is a one-element array holding 0.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 1, 0, 0, new float[] { 1 }, new float[1]));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 1, 0, 0, new float[] { 1 }, new float[] { 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 1, 0, 0, new float[] { 1 }, new float[] { 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0, 0, new float[] { 1 }, new float[] { 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 1, 0, 0, new float[] { 1 }, new float[] { 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0, 0, new float[] { 1 }, new float[] { 5 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 1, 0, 0, new float[] { 1 }, new float[] { 6 }));
            // Remappings 7 to 11 serve the conversion IDs of mode, fan speed, fan speed with
            // medium, and the two vane positions. Example: remapping 10 pairs 1, 2, 3, 4, 10 with
            // 0 to 4, the values listed for the up-down vane.
            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 4, 1, 3, 2, 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(8, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 3, 4, 0, 2, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(9, 6, 0, 0, new float[] { 0, 1, 2, 3, 4, 5 }, new float[] { 3, 4, 0, 5, 6, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(10, 5, 0, 0, new float[] { 1, 2, 3, 4, 10 }, new float[] { 0, 1, 2, 3, 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(11, 6, 0, 0, new float[] { 1, 2, 3, 4, 5, 10 }, new float[] { 0, 1, 2, 3, 4, 5 }));
            // Remapping 12 pairs 0 with 1 and 1 with 0, while remapping 13 pairs each value with
            // itself.
            mRemappings.Add(JalvirixConversion.CreateRemapping(12, 2, 0, 0, new float[] { 0, 1 }, new float[] { 1, 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(13, 2, 0, 0, new float[] { 0, 1 }, new float[] { 0, 1 }));
        }

        /// <summary>
        /// Returns the ConfigID right after the last signal of any lower-indexed unit. General
        /// signals (unit -1) always count as lower. It returns 0 only when there are none.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit)
        {
            // The FJ list is searched; the Modbus list has the same ConfigIDs.
            var tempList = mExternal.FjObjects.Where(x => x.AirUnitID < selectedUnit);
            if (tempList.Count() == 0)
            {
                return 0;
            }
            return tempList.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Clears and regenerates all signals while holding the grid mutex. The general block is
        /// created first, then each enabled unit in list order. Grid and save notifications are
        /// raised only after the mutex is released.
        /// </summary>
        private void InitializeUnitsConfig()
        {
            UpdateSignalsMutex.WaitOne();
            // Both lists are cleared in place, so CreateBroadcastSignals finds no general signals
            // and rebuilds them at ConfigID 0.
            mInternal.MbsObjects.Clear();
            mExternal.FjObjects.Clear();
            CreateBroadcastSignals();
            for (int i = 0; i < mExternal.AirUnits.Count; i++)
            {
                if (mExternal.AirUnits[i].Enabled)
                {
                    CreateUnitSignals(mExternal.AirUnits[i]);
                }
            }
            // Released before the events are raised, so the mutex is not held while handlers run.
            UpdateSignalsMutex.ReleaseMutex();
            UpdateSignalsGridView?.Invoke("", new System.EventArgs());
            UpdateNeedSave?.Invoke("", new System.EventArgs());
        }

        /// <summary>
        /// The general block is only created if no signal with unit -1 exists, so a second call
        /// adds nothing.
        /// </summary>
        public void CreateBroadcastSignals(int configIDOffset = 0)
        {
            if (mExternal.FjObjects.Where(x => x.AirUnitID == -1).ToList().Count == 0)
            {
                int signalsToAdd = 0;

                signalsToAdd = GetSignalsToAdd(null);

                // With the default offset 0, IncrementIdxConfig receives -1 and 17, which moves
                // existing signals up so the block fits at 0 to 16.
                mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
                mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
                CreateGeneralSignalsWithParams(configIDOffset);
                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.FjObjects = mExternal.FjObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        /// <summary>
        /// External visible column indexes are offset by the number of internal columns.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> ret = new List<int>();
            int colIt = 0;
            // Internal columns are collected first, starting at 0.
            mInternal.GetVisibleColumns(ret, colIt);
            colIt += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(ret, colIt);
            return ret;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> specificColumns = new List<DataGridViewColumn>();
            // Uses the same condition as PopulateSignalsGridView, which adds the two conversion
            // cells.
            if (ConversionsEnabled())
            {
                specificColumns.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return specificColumns;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            // The control is cast to the Modbus form type; any other control type throws on the
            // cast.
            frmInternalMBS frmInternal = (frmInternalMBS)_form;
            mInternal.LoadFormOptions(frmInternal);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            // The saved comm object is passed along, and it is null if InitializeExternalComms has
            // not run.
            frmExternalFj frmExternal = (frmExternalFj)_form;
            mExternal.LoadFormOptions(frmExternal, _mComm, false);
        }

        /// <summary>
        /// Gives the form the comm object, keeps it for LoadExternalConfigOptions, then passes the
        /// license limits set by UpdateProjectLicense.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            ((frmExternalFj)frmExternal).InitializeComms(commObject);
            _mComm = commObject;
            ((frmExternalFj)frmExternal).InitializeLicense(mExternal.MaxIndoorUnits, mExternal.MaxOutdoorUnits);
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }
        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Hides cb_autoBacName and b_autoEnumBacInstance, and wires the register
            // auto-enumeration to this project.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += new EventHandler<MyEventArgs>(AutoEnumRegister);
            return stuControl;
        }

        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            // The sender carries the start and increment, and Args[0] holds the selected cells.
            // When the Modbus side returns false, nothing is marked unsaved.
            AutoEnumStruct autoEnum = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)(e.Args[0]);

            if (!mInternal.AutoEnumRegisters(autoEnum.StartIndex, autoEnum.Increment, cells, 0))
            {
                return;
            }
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Columns past both halves allow multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowMulti = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowMulti = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allowMulti = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowMulti;
        }

        /// <summary>
        /// Every object counts as enabled for the checks in this class.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        /// <summary>
        /// Only the Modbus side is asked to check the value.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, Object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rows come from the fixed signal tables rather than user additions.
        /// </summary>
        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool IsFixedFlags()
        {
            return false;
        }

        /// <summary>
        /// Import is turned off for this project.
        /// </summary>
        public override bool ImportAvailable()
        {
            return false;
        }

        /// <summary>
        /// Turns off the conversion columns and the conversion cells in the grid.
        /// </summary>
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
            int OuIndex = -1;
            int IuIndex = -1;
            // AirUnitID is used as a position in AirUnits to tell indoor from outdoor; general
            // signals keep both indexes at -1.
            if (mExternal.FjObjects[objIndex].AirUnitID != -1)
            {
                if (mExternal.AirUnits[mExternal.FjObjects[objIndex].AirUnitID].IsIndoor)
                {
                    IuIndex = mExternal.FjObjects[objIndex].AirUnitID;
                }
                else
                {
                    OuIndex = mExternal.FjObjects[objIndex].AirUnitID;
                }
            }
            return IntesisFj.GetSignalAllowedValues(mExternal.FjObjects[objIndex].SignalIndex, IuIndex, OuIndex);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // Example: a general signal has IsIndoorSignal false and AirUnitID -1, so both indexes
            // are -1 and the general texts are used.
            if (mExternal.FjObjects[objIndex].IsIndoorSignal)
            {
                return GetAllowedValues(mExternal.FjObjects[objIndex].AirUnitID, -1, mExternal.FjObjects[objIndex].SignalSpecIndex);
            }
            return GetAllowedValues(-1, mExternal.FjObjects[objIndex].AirUnitID, mExternal.FjObjects[objIndex].SignalSpecIndex);
        }

        /// <summary>
        /// A border is drawn between rows that belong to different units. objIndex equal to the
        /// list count means past the end, so no border is drawn.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.FjObjects.Count)
                {
                    return false;
                }
                else if (mExternal.FjObjects[objIndex].AirUnitID != mExternal.FjObjects[lastIndex].AirUnitID)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any exception, such as an index out of range, is logged and gives no border.
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Unlike CheckThisRow, these pass the row and index straight through without splitting or
        /// shifting.
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {

            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// The column index decides which protocol validates the cell. External columns are shifted
        /// down by the internal column count. Columns beyond both halves are always accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation valid;
            if (colIndex < mInternal.ColumnsCount)
            {

                // Internal columns are checked with their own index.
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out valid);
            }
            if ((colIndex >= mInternal.ColumnsCount) && (colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out valid);
            }

            return true;
        }

        /// <summary>
        /// With HideDisabledRows set, a row is shown only when both its unit and its Modbus signal
        /// are enabled.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                // objCfgId is used as a list index into both lists.
                row.Visible = this.mExternal.IsEnabledDevice(this.mExternal.FjObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
                return;
            }
            row.Visible = true;
        }

        /// <summary>
        /// One internal column index is reported for hiding.
        /// </summary>
        public override int[] GetInternalIdxToHide()
        {
            return new int[] { 8 };
        }

        internal override bool GetEnabledResetConsumptions()
        {
            // Needs both consumption and its restart option to be enabled.
            if(this.mExternal.ConsumptionFunc.Enabled && this.mExternal.ConsumptionFunc.EnableRestartConsumption)
            {
                return true;
            }
            return false;
        }

        #region Licensing and Products
        /// <summary>
        /// Feature flags for the product screens; no image path is given (null).
        /// </summary>
        public override bool HasGatewayImage { get => true; }
        public override bool HasModelSelector { get => true; }
        public override bool HasGatewayInformation { get => true; }
        public override bool HasSupportedLicenses { get => true; }
        public override bool HasSupportedOrderCodes { get => true; }
        public override String GetImagePath { get => null; }
        public override String[] GetInformationGateway {
            get
            {
                return new string[]
                {
                    "*Some extra features are only available for S700 products"
                };
            }
        }

        /// <summary>
        /// Licenses come from the FJ side for RT_AIR, the same platform this project reports.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        /// <summary>
        /// These order codes are the models offered for this gateway type. Any code added here
        /// should also have a matching case in UpdateProjectLicense.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[]
                {
                    "IN775FGLXXSO000",
                    "IN775FGL00SO000",
                    "IN775FGL00MO000"
                };
        }
        #endregion
        #endregion
    }


}
