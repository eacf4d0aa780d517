/*
 * Sets up a gateway project that maps MD indoor-unit signals onto BACnet server objects. The
 * BACnet side (mInternal) and the MD side (mExternal) each keep a list of objects, and the two
 * lists run in parallel: the same position and ConfigID describe one signal on both sides. Line
 * and unit events from the external form delete and recreate whole blocks of signals, and later
 * config ids are shifted so both lists stay contiguous and in step. After a full rebuild,
 * RestoreUserConfig copies the user's edits back. Before a build, PreXBLActions filters the
 * enabled pairs, sorts them, cross-links them through ExternalID and builds the meter and
 * conversion tables.
 */
namespace QuameTix.Projects
{
    using QuameTix.Common_classes;
    using QuameTix.Common_classes.Models;
    using QuameTix.Common_classes.Models.Consumption;
    using QuameTix.Enums;
    using QuameTix.JalvirixUtils;
    using QuameTix.Properties;
    using QuameTix.Protocols;
    using QuameTix.Protocols.BAC;
    using QuameTix.Protocols.BAC.Internal;
    using QuameTix.Protocols.BI;
    using QuameTix.Protocols.MB;
    using QuameTix.Protocols.MB.External;
    using QuameTix.Protocols.MD;
    using QuameTix.Protocols.MD.Models;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;

    using ClosedXML.Excel;
    using Resources = QuameTix.Properties.Resources;

    /// <summary>
    /// Couples an InternalBacNet and an ExternalMD through their parallel object lists. Every
    /// method that indexes mInternal.BacObjects[i] and mExternal.MdObjects[i] with the same i
    /// depends on the two lists having the same length and order. The create and delete helpers
    /// below exist to keep that true.
    /// </summary>
    public class JalvirixProjectBACnetMD_RT : IntesisProject
    {
        /// <summary>
        /// Global signal indexes, stored as SignalSpecIndex on objects whose unit index is -1. They
        /// overlap numerically with the per-unit indexes below, so each lookup (name, instance,
        /// allowed values) first branches on unit index -1 before it switches on these values.
        /// </summary>
        private const int SIG_BAC_MD_GLOBAL_ONOFF = 0;

        private const int SIG_BAC_MD_GLOBAL_MODE = 1;

        private const int SIG_BAC_MD_GLOBAL_FANSPEED = 2;

        private const int SIG_BAC_MD_GLOBAL_VANEPOS = 3;

        private const int SIG_BAC_MD_GLOBAL_SETPOINT = 4;

        private const int SIG_BAC_MD_GLOBAL_OPMODE_FORCE = 5;

        private const int SIG_BAC_MD_GLOBAL_RC_LOCK = 6;

        /// <summary>
        /// Per-unit signal indexes 0 to 16. Each _S entry is created as an input object (BI, MI or
        /// AI) and each _C entry as an output object (BO, MO or AO) in CreateSignalsWithParams. The
        /// same value goes into the BACnet name, the instance offset and the MD object's
        /// SignalSpecIndex, so the pair can be matched again later.
        /// </summary>
        private const int SIG_BAC_MD_ONOFF_S = 0;

        private const int SIG_BAC_MD_ONOFF_C = 1;

        private const int SIG_BAC_MD_MODE_S = 2;

        private const int SIG_BAC_MD_MODE_C = 3;

        private const int SIG_BAC_MD_SETPOINT_S = 4;

        private const int SIG_BAC_MD_SETPOINT_C = 5;

        private const int SIG_BAC_MD_FANSPEED_S = 6;

        private const int SIG_BAC_MD_FANSPEED_C = 7;

        private const int SIG_BAC_MD_VANEPOS_S = 8;

        private const int SIG_BAC_MD_VANEPOS_C = 9;

        private const int SIG_BAC_MD_ROOMTEMP_S = 10;

        private const int SIG_BAC_MD_UNIT_ERRORCODE_S = 11;

        private const int SIG_BAC_MD_COMMERROR_S = 12;

        private const int SIG_BAC_MD_RC_LOCK_S = 13;

        private const int SIG_BAC_MD_RC_LOCK_C = 14;

        private const int SIG_BAC_MD_OPMODE_FORCE_S = 15;

        private const int SIG_BAC_MD_OPMODE_FORCE_C = 16;

        /// <summary>
        /// Consumption signal indexes 17 to 25 are created only while the consumption function is
        /// enabled. General consumption mode uses 17 to 19; any other signal mode uses the six heat
        /// and cool entries 20 to 25.
        /// </summary>
        private const int SIG_BAC_MD_CONS_YESTERDAY = 17;

        private const int SIG_BAC_MD_CONS_TODAY = 18;

        private const int SIG_BAC_MD_CONS_TOTAL = 19;

        private const int SIG_BAC_MD_CONS_YESTERDAY_HEAT = 20;

        private const int SIG_BAC_MD_CONS_TODAY_HEAT = 21;

        private const int SIG_BAC_MD_CONS_TOTAL_HEAT = 22;

        private const int SIG_BAC_MD_CONS_YESTERDAY_COOL = 23;

        private const int SIG_BAC_MD_CONS_TODAY_COOL = 24;

        private const int SIG_BAC_MD_CONS_TOTAL_COOL = 25;

        /// <summary>
        /// Built by PreXBLActions only when consumption is enabled in BINARY_INPUTS mode, and read
        /// by CreateExtraXBLNode. It stays null until the first such build.
        /// </summary>
        private ExternalBinaryInputs mExtraBI;

        /// <summary>
        /// Built by PreXBLActions only when consumption is enabled in MODBUS mode, then filled by
        /// the MD side and given conversions in CreateConversionsTable.
        /// </summary>
        private ExternalMbm mExtraMBM;

        // The constants For device data
        public const int MAX_LENGTH_STATETEXT = 0x18;   // (24bytes)
        public const int MAX_LENGTH_STRING = 0x20;        // (32bytes)
        public const int MAX_LENGTH_PWD = 20;       // (20bytes)

        /// <summary>
        /// BACnet side. It owns BacObjects, the enabled list, the id and state tables and the grid
        /// column indexes. The constructor subscribes this class to its change events.
        /// </summary>
        public QuameTix.Protocols.BAC.Internal.InternalBacNet mInternal { get; set; }
        /// <summary>
        /// MD side. It owns the lines and units, MdObjects, the consumption function, the
        /// temperature mode and the unit and object limits set by UpdateProjectLicense.
        /// </summary>
        public ExternalMD mExternal { get; set; }

        /// <summary>
        /// Set once in the constructor from the external protocol and never changed afterwards. It
        /// switches slugs, the wiring diagram name, licence values, order codes and the model
        /// selector.
        /// </summary>
        private bool _isCarrier;
        /// <summary>
        /// Communication object stored by InitializeExternalComms and passed to the MD side by
        /// LoadExternalConfigOptions. It is null until InitializeExternalComms has run.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        // Events section

        public override event EventHandler UpdateSignalsGridView;

        /// <summary>
        /// Raised with a CellModificationModel as sender, to refresh a single cell instead of the
        /// whole grid.
        /// </summary>
        public override event EventHandler UpdateThisSignalGridView;

        /// <summary>
        /// Raised whenever the project has unsaved changes. The sender is usually an empty string,
        /// but UpdateAutoBacName and InstanceModeChanged pass their own sender through.
        /// </summary>
        public override event EventHandler UpdateNeedSave;

        /// <summary>
        /// Forwarded from the external form's StopUpdate event through the StopUpdate handler.
        /// </summary>
        public override event EventHandler StopUpdateSignalsGridView;

        #region PROPERTIES

        /// <summary>
        /// Fixed application id for this project type. It does not depend on the constructor's
        /// protocol flag.
        /// </summary>
        public override AppId ApplicationID
        {
            get { return AppId.MD_AC_BAC; }
        }

        #endregion PROPERTIES

        #region INIT section
        /// <summary>
        /// The BACnet side is created first so its four events can be hooked up. Both its internal
        /// and its public grid-refresh events go to UpdateSignals, so either one refreshes the
        /// whole grid.
        /// </summary>
        public JalvirixProjectBACnetMD_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            mInternal = new InternalBacNet(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += this.UpdateSignals;
            mInternal.UpdateObjectInDataGridView += this.UpdateThisSignal;
            mInternal.UpdateNeedSave += this.UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += this.UpdateSignals;

            // Carrier mode changes the licences, order codes, diagrams and naming slugs throughout
            // this class.
            this._isCarrier = _external == External_Protocol.CARRIER;

            // The MD side is created after the flag is computed, because it receives the flag as
            // its second argument.
            mExternal = new ExternalMD(false, this._isCarrier, initializeForm);

            // Registers OEM code 0 for this project.
            OemCodes.Add(0);
        }

        /// <summary>
        /// Always allowed for this project, with or without the flag.
        /// </summary>
        public override bool Serie700Allowed()
        {
            return true;
        }

        /// <summary>
        /// The same platform value is passed to the MD side in GetAvailableLicense, so the licence
        /// list and the platform agree.
        /// </summary>
        public override PlatformGw Platform
        {
            get
            {
                return PlatformGw.RT_AIR;
            }
        }

        /// <summary>
        /// With the flag set, the link slug is an empty string instead of the default slug.
        /// </summary>
        public override string LinkSlug
        {
            get
            {
                if (this._isCarrier)
                {
                    return "";
                }

                return "link-app";
            }
        }

        /// <summary>
        /// The flag selects the alternative connection diagram slug; otherwise the default slug is
        /// used.
        /// </summary>
        public override string DiagramSlug
        {
            get
            {
                if (this._isCarrier)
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
        /// Only the flagged variant has a named wiring diagram. Without the flag the name is empty
        /// even though WiringDiagramAllowed returns true.
        /// </summary>
        public override string WiringDiagramName()
        {
            if (this._isCarrier)
            {
                return "CAR-AC-BAC";
            }

            return string.Empty;
        }

        /// <summary>
        /// The whole internal protocol node goes to the BACnet side unchanged.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// The MD parser receives true as its second argument on every call from this project.
        /// </summary>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node, true);
        }

        /// <summary>
        /// The BACnet side builds and returns the element. The ref node is handed on by value, so
        /// this method never reassigns it.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Same delegation as the internal case, sent to the MD side.
        /// </summary>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// BACnet node creation is left entirely to the BACnet side. Its error text comes back
        /// through messageError.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// MD node creation is delegated the same way, and the MD error text is returned as it
        /// comes.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Any extra protocol other than BI takes the Modbus branch. This relies on PreXBLActions
        /// having set ExternalExtraProtocol and created the matching extra object in the same
        /// build.
        /// </summary>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            if (this.ExternalExtraProtocol == ExternalExtra_Protocol.BI)
            {
                return this.mExtraBI.CreateExternalXBLNode(out extraNode, out messageError);
            }
            else
            {
                return this.mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError);
            }
        }

        /// <summary>
        /// Prepares every derived structure the build needs, in a fixed order: meter enabling,
        /// enabled BACnet/MD pairs, the sort by ObjectID, the id cross-links, the line and unit
        /// arrays, extra meter structures, conversions, encoded MD ids, and the alarm and state
        /// tables. Any exception is logged and returns false with a resource message, leaving
        /// whatever was built so far in place.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
                // The link table and extra protocol are reset on every build, so a previous
                // build's meters never carry over when consumption is disabled.
                ProjectLinkTable.ClearTable();
                this.ExternalExtraProtocol = ExternalExtra_Protocol.NONE;

                // A meter used by no assignment, or only by assignments with an empty unit list,
                // is disabled. Example: three meters and one assignment {MeterIndex 1, UnitIdxs
                // [3]} leave meter 1 enabled and meters 0 and 2 disabled. All three are still
                // added to the list.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    // External consumption function enabled with binary inputs
                    this.ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    this.mExtraBI = new ExternalBinaryInputs();
                    this.mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
                    // A meter is enabled only if some assignment uses its index with at least one
                    // unit. Its position in Meters is the index, so the counter has to move
                    // forward on every meter, enabled or not.
                    var meterIdx = 0;

                    foreach (var meter in this.mExternal.ConsumptionFunc.Meters)
                    {
                        if (this.mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
                        {
                            // The Enabled flag is written on the meters held by the consumption
                            // function itself, so the change remains after the build.
                            meter.Enabled = true;
                        }
                        else
                        {
                            meter.Enabled = false;
                        }

                        // Each meter, enabled or not, is wrapped in a new EnergyMeter and added,
                        // so list positions keep matching meter indexes.
                        this.mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(meter));
                        meterIdx++;
                    }
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUS)
                {
                    // External consumption function enabled with modbus
                    this.ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    // The Modbus extra protocol object is constructed with the MBS internal
                    // protocol and false.
                    this.mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false);
                    this.mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
                    var meterIdx = 0;

                    foreach (var meter in this.mExternal.ConsumptionFunc.Meters)
                    {
                        if (this.mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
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

                // Fresh enabled lists are made on every build, so pairs from an earlier build or
                // from CheckLicense never remain.
                mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                mExternal.EnabledMDObjects = new List<MdObject>();

                // BacObjects and MdObjects are parallel lists: position i in one pairs with
                // position i in the other. Every add, delete and reorder must keep both lists in
                // step.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    // A pair is included only when its BACnet object is active and its MD device
                    // is enabled. GetActiveSignals and CheckLicense use the same filter, so their
                    // counts agree with this build.
                    if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MdObjects[i]))
                    {
                        // ExternalID and Name are set on a new BACNetSrvObject built from the
                        // stored one, and that new object is what goes into the enabled list.
                        BACNetSrvObject bacObj = new BACNetSrvObject(mInternal.BacObjects[i]);

                        // ExternalID temporarily holds the position in EnabledMDObjects, so the
                        // pair can still be matched after the BACnet list is re-sorted below.
                        bacObj.ExternalID = (short)mInternal.EnabledBacObjects.Count;

                        // With automatic naming, the name is regenerated from line, unit and
                        // signal at build time, so it follows the unit's current address rather
                        // than whatever name was stored.
                        if (mInternal.AutoBacName)
                        {
                            bacObj.Name = this.GetBACNameFromIndex(mExternal.MdObjects[i].LineIndex, mExternal.MdObjects[i].UnitIndex, mExternal.MdObjects[i].SignalSpecIndex);
                        }

                        mInternal.EnabledBacObjects.Add(bacObj);
                        mExternal.EnabledMDObjects.Add(mExternal.MdObjects[i]);
                    }
                }

                // Sorting enabled BacObjects in ObjectID order
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

                // The loop below reads BacObjectIdTable, so this call must come after the sort and
                // before that loop.
                mInternal.FillBacOnbjectAuxTable();

                // Each enabled MD object is told its row in the sorted BACnet id table. Entries
                // with -1 have no MD partner and are skipped.
                for (int j = 0; j < mInternal.BacObjectIdTable.Count; j++)
                {
                    // Example: if row j = 0 of the id table has ExternalID 1, then
                    // EnabledMDObjects[1].ExternalID becomes 0, which points back to the BACnet
                    // row. The short cast holds ids up to 32767.
                    int nIndex = mInternal.BacObjectIdTable[j].ExternalID;

                    if (nIndex != -1)
                    {
                        mExternal.EnabledMDObjects[nIndex].ExternalID = (short)j;
                    }
                }

                // Lines and units must be mounted before the extra BI/MBM structures and the
                // conversions are built.
                mExternal.MountLinesUnitsArray();

                // The extra structures are passed by ref, so the MD side may fill or replace the
                // object held in the field. The branch conditions match the earlier meter branches
                // exactly.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    mExternal.InitializeExtraBIStructure(ref this.mExtraBI);
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUS)
                {
                    mExternal.InitializeExtraMBMStructure(ref this.mExtraMBM, 4);
                }

                // Built after the extra structures, because the Modbus branch of
                // CreateConversionsTable reads mExtraMBM.
                this.CreateConversionsTable();

                // Rewrites each ExternalID from a list position into the encoded MD id. This must
                // run last, because the earlier lookup through EnabledMDObjects[obj.ExternalID]
                // depends on the position value.
                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    // Works on a new object built from the enabled entry, which is then stored
                    // back at the same position.
                    BACNetSrvObject obj = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);

                    // At this point obj.ExternalID still holds the position in EnabledMDObjects
                    // that was set before the sort. The sort moves whole objects, so each one
                    // keeps its own value.
                    MdObject mdObj = mExternal.EnabledMDObjects[obj.ExternalID];

                    int IUIdx = -1;
                    int lineIdx = mdObj.LineIndex;

                    // Global signals have UnitIndex -1 and keep IUIdx -1. Unit signals use their
                    // position among the line's enabled units.
                    if (mdObj.UnitIndex != -1)
                    {
                        // Unit signals are numbered by the unit's place among the line's enabled
                        // units, not by its index in UnitsList. Disabled units therefore leave no
                        // gaps.
                        IUIdx = JalvirixMD.GetRelativeIUIndex(mdObj, mExternal.LinesList[lineIdx].EnabledUnitList);
                    }

                    // The encoded id replaces the position. Any later read of
                    // EnabledMDObjects[obj.ExternalID] would no longer find the matching MD
                    // object.
                    obj.ExternalID = JalvirixMD.ConstructMDExternalID(mdObj, IUIdx, false);

                    mInternal.EnabledBacObjects[i] = obj;
                }

                // The id generator is reset to 0 just before the alarm/fault and states tables are
                // created, so every build starts from the same counter.
                this.mInternal.ProcIdGenerator = 0;
                this.mInternal.CreateAlarmFaultTables();

                this.mInternal.CreateStatesTable();
            }
            catch (Exception ex)
            {
                // The exception is logged and the caller only gets the generic resource text. The
                // specific cause is in the session log.
                SessionLog.WriteError(ex);

                messageError = Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Collects conversions from the BACnet side, then the MD side, then the Modbus meters when
        /// that extra protocol is active. All three append to one fresh ActiveConversions list.
        /// Exceptions are logged and swallowed, so PreXBLActions continues even if some conversions
        /// are missing.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                // The active mappings are the remapping collection built by InitializeConversions.
                ActiveMappings = mRemappings;

                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);

                if (this.ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
                {
                    this.mExtraMBM.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Puts BacObjects back in ConfigID order after the build, so positions line up again with
        /// MdObjects, which the create methods keep sorted by ConfigID.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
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
        /// The BACnet check runs first. If it fails, the MD side is not checked and messageError
        /// holds the BACnet message.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (!mInternal.CheckObjectsAfterXblActions(out messageError))
            {
                return false;
            }

            if (!mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the element at index 2 is used, cast to XblNode. A list with fewer than three
        /// elements, or a different element type there, throws; the exception is logged and false
        /// is returned.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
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
            // The licence size sets the maximum number of units: -1 or 2 allows 64 units, 1 allows
            // 16, and 4 or any other number allows 4. A non-numeric licence allows 64. Each unit
            // is allowed 50 objects, so 16 units gives 800.
            int licenseInt;

            if (int.TryParse(appLicense, out licenseInt))
            {
                switch (licenseInt)
                {
                    case -1:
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
                        mExternal.MaxUnits = 4;
                        break;
                }
            }
            else
            {
                mExternal.MaxUnits = 64;
            }

            // This gateway always has one line.
            mExternal.MaxLines = 1;

            // Both sides get the same object limit. Example: licence 4 gives 4 units and 200
            // objects; licence 1 gives 16 units and 800.
            mInternal.MaxObjects = 50 * mExternal.MaxUnits;
            mExternal.MaxObjects = 50 * mExternal.MaxUnits;
        }

        /// <summary>
        /// The highest selectable licence value is 4 with the flag and 2 without it. In
        /// UpdateProjectLicense these map to 4 and 64 units.
        /// </summary>
        public override int GetMaxLicense()
        {
            if (this._isCarrier)
            {
                return 4;
            }

            return 2;
        }

        /// <summary>
        /// Without the flag the default licence is -1, which UpdateProjectLicense turns into 64
        /// units.
        /// </summary>
        internal override int GetProjectLicense()
        {
            if (this._isCarrier)
            {
                return 4;
            }

            return -1;
        }

        /// <summary>
        /// With the flag only licence 4 is offered; otherwise 1, 2 and 4.
        /// </summary>
        internal override int[] GetProjectLicenses()
        {
            if (this._isCarrier)
            {
                return new int[] { 4 };
            }

            return new int[] { 1, 2, 4 };
        }

        internal override bool IsCarrier()
        {
            return this._isCarrier;
        }

        /// <summary>
        /// Returns the override text only when the flag is set, and null otherwise.
        /// </summary>
        internal override string OverridedNameProtocol()
        {
            if (this._isCarrier)
            {
                return "CAR";
            }

            return null;
        }

        /// <summary>
        /// Counts the pairs that pass the same active-and-enabled filter used by PreXBLActions. It
        /// iterates BacObjects and indexes MdObjects at the same position.
        /// </summary>
        public override int GetActiveSignals()
        {
            int numSignals = 0;

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MdObjects[i]))
                {
                    numSignals++;
                }
            }

            return numSignals;
        }

        /// <summary>
        /// Returns the BACnet object limit set by UpdateProjectLicense (50 per unit).
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Describes a licence value as a unit count. Numbers other than 1, 2 and 4 fall to the
        /// default text, and a non-numeric licence returns "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            int licenseInt;

            if (int.TryParse(appLicense, out licenseInt))
            {
                switch (licenseInt)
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

            return "-";
        }

        /// <summary>
        /// Names the licence tier. Any number other than 1, 2 or 4, and any non-numeric text,
        /// returns "-".
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            int licenseInt;

            if (int.TryParse(appLicense, out licenseInt))
            {
                switch (licenseInt)
                {
                    case 1:
                        return "Small";

                    case 2:
                        return "Medium";

                    case 4:
                        return "XXS";
                }
            }

            return "-";
        }

        /// <summary>
        /// Forwards BACnet-side refresh requests as this project's full-grid refresh, with an empty
        /// string as sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView(Constants.STRING_EMPTY, e);
        }

        /**
         * This method temporary save actual state of signals, updates all system signals and restore actual state of signals
         */
        private void InitializeAndRestore()
        {
            // Both snapshots are taken before InitializeSignals deletes and recreates every
            // signal, so RestoreUserConfig can match the old settings to the new objects.
            List<BACNetSrvObject> _userBACObjects = this.mInternal.BacObjects.ToList();
            List<MdObject> _userMDObjects = this.mExternal.MdObjects.ToList();

            InitializeSignals(mExternal.LinesList, new EventArgs());

            RestoreUserConfig(_userBACObjects, _userMDObjects);
        }

        /// <summary>
        /// The sender must be a CellModificationModel; any other type throws InvalidCastException
        /// here.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel cellModif = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellModif, e);
        }

        /// <summary>
        /// Re-raises the BACnet side's save request with an empty string as sender.
        /// </summary>
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Sets the read-only state of the cells this project controls. Among those cells, only the
        /// BACnet name (while automatic naming is off) and the BACnet id (while instance mode is
        /// not FIXED) stay editable. Cells not listed keep their current state.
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

            // External column indexes are relative to the MD column block, so
            // mInternal.ColumnsCount is added to reach the grid column.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;

            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;

            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per BacObjects entry: BACnet cells first, then MD cells, then the
        /// optional conversion cells. Each row gets its read-only flags and colours. On any
        /// exception, rows is null, false is returned and the message is logged.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> newRows = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    // The MD object is read at the same position as the BACnet row, which relies
                    // on the lists being parallel.
                    MdObject mdObject = mExternal.MdObjects[i];

                    if (this.mInternal.AutoBacName)
                    {
                        string name = this.GetBACNameFromIndex(mdObject.LineIndex, mdObject.UnitIndex, mdObject.SignalSpecIndex);

                        // With automatic naming, the generated name is passed to the BACnet row;
                        // otherwise an empty name is passed.
                        this.mInternal.PopulateRow(ref dataGridViewRow, i, null, false, true, name);
                    }
                    else
                    {
                        this.mInternal.PopulateRow(ref dataGridViewRow, i, null, false, true, "");
                    }

                    mExternal.PopulateRow(ref dataGridViewRow, i);

                    if (ConversionsEnabled())
                    {
                        this.PopulateExtraParameters(ref dataGridViewRow, i);
                    }

                    // The index -1 means no particular cell changed; the call only applies the
                    // read-only rules to the new row.
                    CheckThisRowSpecific(dataGridViewRow, -1);

                    // The fore colour is computed once per row: grey for signals of a disabled
                    // device, black otherwise.
                    Color rowForeColor = this.GetRowForeColor(i);

                    // Back colour priority is general, then virtual, then a true value in column
                    // 1. A row matching none of these keeps the cell's existing back colour.
                    foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                    {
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

                        cell.Style.ForeColor = rowForeColor;
                    }

                    newRows.Add(dataGridViewRow);
                }
            }
            catch (Exception ex)
            {
                // The resource prefix and the exception text are combined, so the grid caller can
                // show the cause directly.
                errorMessage = Resources.message_errorDataGrid + ex.Message;
                SessionLog.WriteError(errorMessage, ex);
                rows = null;
                return false;
            }

            rows = newRows;

            errorMessage = Constants.STRING_EMPTY;

            return true;
        }

        /// <summary>
        /// Appends two cells to the row: a text cell holding the conversion summary and a button
        /// cell showing "-" or the enabled text. Clicking the button opens the conversion dialog
        /// for that row's BACnet/MD pair and writes the result back to both lists.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell cell2;
            DataGridViewTextBoxCell cell1;

            cell1 = new DataGridViewTextBoxCell();
            cell1.Value = string.Empty;

            cell2 = new DataGridViewTextButtonCell();
            cell2.ButtonClickHandler = (o, e) =>
            {
                Control _sender = (Control)o;
                // The grid is reached through the button control's parent's parent, and the first
                // selected cell is taken as the clicked text cell.
                DataGridViewCell dataGridViewCell = ((DataGridView)_sender.Parent.Parent).SelectedCells[0];
                // The row index is taken again from the first cell of the selected row, not from
                // the captured i, because rows may have moved since the cell was built.
                i = Convert.ToInt32(dataGridViewCell.OwningRow.Cells[0].Value) - 1;
                DataGridViewCell dataGridViewCell2 = ((DataGridView)_sender.Parent.Parent).Rows[dataGridViewCell.RowIndex].Cells[dataGridViewCell.ColumnIndex - 1];

                // The dialog receives views of both objects at the recomputed index, so edits
                // apply to the pair the user clicked even after rows have moved.
                ConversionObject internObj = new ConversionObject(mInternal.BacObjects[i]);
                ConversionObject refObj = new ConversionObject(mExternal.MdObjects[i]);

                using (frmSelectConversion formSelectConversion = new frmSelectConversion(mFilters, mOperations, internObj, refObj, Internal_Protocol.BACNET, External_Protocol.MD))
                {
                    formSelectConversion.StartPosition = FormStartPosition.CenterParent;
                    formSelectConversion.ShowDialog();

                    // Cancelling the dialog leaves both objects and the cells unchanged, and no
                    // save is flagged.
                    if (formSelectConversion.SaveResults)
                    {
                        mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i], formSelectConversion.InternalObject, formSelectConversion.MAPIndex);
                        mExternal.MdObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MdObjects[i], formSelectConversion.ExternalObject);

                        // A conversion counts as enabled if either side has filters or operations,
                        // or if a map index other than -1 and 0xFF is set on a multistate object.
                        // Example: MAPIndex 0 on a multistate object shows the enabled text; on a
                        // binary object it shows "-".
                        if (formSelectConversion.InternalObject.FilterIDs.Count != 0 || formSelectConversion.InternalObject.OperationIDs.Count != 0
                            || formSelectConversion.ExternalObject.FilterIDs.Count != 0 || formSelectConversion.ExternalObject.OperationIDs.Count != 0
                            || ((formSelectConversion.MAPIndex != -1 && formSelectConversion.MAPIndex != 0xFF) && JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
                        {
                            dataGridViewCell.Value = JalvirixConversion.CreateStringFromConversions(formSelectConversion.InternalObject.FilterIDs, formSelectConversion.InternalObject.OperationIDs, formSelectConversion.ExternalObject.FilterIDs, formSelectConversion.ExternalObject.OperationIDs, formSelectConversion.MAPIndex);

                            e.Text = Resources.text_enabled;
                        }
                        else
                        {
                            dataGridViewCell.Value = string.Empty;
                            e.Text = "-";
                        }

                        // Save is flagged only after a dialog result has been stored.
                        UpdateNeedSave(Constants.STRING_EMPTY, e);
                    }
                }

                // The click is marked handled whether the dialog was saved or cancelled.
                e.Handled = true;
            };

            // When the row is first built, any map index other than -1 counts as a conversion,
            // without the 0xFF and multistate tests used in the click handler.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0 || mInternal.BacObjects[i].OperationIDs.Count != 0 || mExternal.MdObjects[i].FilterIDs.Count != 0 || mExternal.MdObjects[i].OperationIDs.Count != 0 || mInternal.BacObjects[i].MapIndex != -1)
            {
                cell1.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs, mExternal.MdObjects[i].FilterIDs, mExternal.MdObjects[i].OperationIDs, mInternal.BacObjects[i].MapIndex);

                cell2.Value = Resources.text_enabled;
            }
            else
            {
                cell2.Value = "-";
            }

            row.Cells.Add(cell1);
            row.Cells.Add(cell2);

            // Virtual rows get a read-only conversion button.
            if (mInternal.BacObjects[i].IsVirtual)
            {
                cell2.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes one grid row back into both objects. Column 0 holds the 1-based config id, so 1
        /// is subtracted. The first GetInternalCols().Count cells go to the BACnet side and the
        /// next GetExternalCols().Count cells go to the MD side.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow row = new DataGridViewRow();

            int cfgId = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int c = 0; c < mInternal.GetInternalCols().Count; c++)
            {
                // Each value is assigned again after Clone, because DataGridViewCell.Clone does
                // not copy the cell value.
                DataGridViewCell oldCell = (DataGridViewCell)oldDataRow.Cells[c].Clone();
                oldCell.Value = oldDataRow.Cells[c].Value;
                row.Cells.Add(oldCell);
            }

            this.mInternal.SaveThisRow(row, cfgId);

            row = new DataGridViewRow();

            for (int c = mInternal.GetInternalCols().Count; c < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; c++)
            {
                DataGridViewCell oldCell = (DataGridViewCell)oldDataRow.Cells[c].Clone();
                oldCell.Value = oldDataRow.Cells[c].Value;

                row.Cells.Add(oldCell);
            }

            this.mExternal.SaveThisRow(row, cfgId);
        }

        /// <summary>
        /// Removes the same position from both lists and then renumbers config ids, so the
        /// remaining ids stay contiguous.
        /// </summary>
        public override void DeleteObject(int index)
        {
            // The index is a list position, yet the delete loops pass ConfigIDs. This works only
            // while ConfigID equals position, which the renumbering below restores after every
            // removal.
            mInternal.BacObjects.RemoveAt(index);
            mExternal.MdObjects.RemoveAt(index);

            this.mInternal.ReorderIdxConfigs();
            this.mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Fixed rows cannot be removed. All other rows can.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.BacObjects[index].IsFixed)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reports the BACnet object's IsVirtual flag for the row; global signals are created
        /// virtual.
        /// </summary>
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports the BACnet object's IsGeneral flag. Global signals are created general, and
        /// these rows get the general back colour.
        /// </summary>
        public override bool IsGeneralRow(int index)
        {
            if (mInternal.BacObjects[index].IsGeneral)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Disabled-device rows are drawn in the disabled colour, which is the only fore colour
        /// rule in this project.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MdObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        /// <summary>
        /// Runs the checks in a fixed order: minimum signals, BACnet parameters, MD parameters,
        /// licence, then per-object checks. The first failure sets the error category and stops.
        /// The caller must pass firstError as -1, because CheckObjects only sets it on failure and
        /// -1 is how success is recognised.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            if (!mInternal.CheckMinimumObjectEnabled())
            {
                // No message is set for this case. The error category alone reports it.
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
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

            // On success CheckObjects returns "0", and that text becomes errorMessage.
            errorMessage = this.CheckObjects(ref firstError);

            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }

            error = ErrorCheckProject.SIGNAL;
            return false;
        }

        /// <summary>
        /// Checks only active BACnet objects: duplicate names first, then duplicate ObjectIDs, then
        /// each object's own rules. It returns the first problem found and sets firstError to that
        /// object's ConfigID.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            var objs = mInternal.BacObjects.Where(x => x.Active).ToList();

            // Duplicate names are counted by skipping the first object of each name group. With
            // automatic naming, an error is reported only when an active object repeats both the
            // name and the prefix of another.
            var groups0 = objs.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
            // Example: active names A, A, B make groups0 yield the second A. With automatic
            // naming, A with prefix U01_ and A with prefix U02_ do not count as a duplicate.
            if (groups0.Any())
            {
                if (mInternal.AutoBacName)
                {
                    var groups1 = objs.GroupBy(s => new { s.Name, s.Prefix }).SelectMany(grp => grp.Skip(1));
                    if (groups1.Any())
                    {
                        firstError = groups1.ElementAt(0).ConfigID;
                        return Internal_BAC.Resources.warning_duplicatedBacName;
                    }
                }
                else
                {
                    firstError = groups0.ElementAt(0).ConfigID;
                    return Internal_BAC.Resources.warning_duplicatedBacName;
                }
            }

            // Reports the second object of the first repeated ObjectID.
            var groups = objs.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            // Example: three objects sharing ObjectID 5 report only the second, so firstError
            // points to a single row.
            if (groups.Any())
            {
                firstError = groups.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedObjectId;
            }

            try
            {
                // Objects are checked in active-list order, and the first non-"0" message ends the
                // loop.
                for (int i = 0; i < objs.Count; i++)
                {
                    string errorMessage = mInternal.CheckProjectObjects(objs[i], ref firstError);
                    // "0" means that object passed the check.
                    if (errorMessage != "0")
                    {
                        return errorMessage;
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
        /// Both sides refresh their conversion indexes against the same filter and operation
        /// collections.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Builds the enabled lists only for the licence count and clears them afterwards. On
        /// failure they are left filled.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            // Same enabled-pair filter as PreXBLActions, but with no sort or id table; ExternalID
            // here is only the position in the enabled MD list.
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledMDObjects = new List<MdObject>();

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MdObjects[i]))
                {
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i])
                    { ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledMDObjects.Add(mExternal.MdObjects[i]);
                }
            }

            // BACnet limits are checked before MD limits. The lists are cleared only when both
            // checks pass.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledMDObjects.Clear();

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Hides the automatic instance enumeration button and connects the automatic-naming
        /// checkbox to UpdateAutoBacName. Each call adds another subscription, so it should run
        /// once per control. UseDefaultName is kept equal to AutoBacName.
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
        /// Trend logs are checked before schedules. If the trend logs change, the method returns at
        /// once and schedules are not updated in that call.
        /// </summary>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";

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
        /// The sender must be the naming CheckBox. Every object gets its generated name: the
        /// checked branch sets it directly, and the unchecked branch passes the same name with an
        /// extra true argument. Save is then flagged with the checkbox as sender.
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
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(mExternal.MdObjects[i].LineIndex, mExternal.MdObjects[i].UnitIndex, mExternal.MdObjects[i].SignalSpecIndex));
                }
                else
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(mExternal.MdObjects[i].LineIndex, mExternal.MdObjects[i].UnitIndex, mExternal.MdObjects[i].SignalSpecIndex), true);
                }
            }

            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Swaps the displayed ids of two adjacent rows in column 0 and in the first MD column.
        /// Example: moving the row showing 5 above the row showing 4 leaves it showing 4 and the
        /// other showing "5".
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int pos = Convert.ToInt32(dataGridViewRow.Cells[0].Value);

            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            // The id is shown both in column 0 and in the first external column, so both are
            // swapped.
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = pos.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = pos.ToString();
        }

        /// <summary>
        /// Wires the BACnet form's events to this project and sets it up for embedding: not top
        /// level, docked to fill, scrollable. Instance mode selection is enabled; the description
        /// option and the state manager are disabled. The cast throws if the base form is not
        /// frmInternalBacnet.
        /// </summary>
        public override Form LoadInternalForm()
        {
            var form = (frmInternalBacnet)GetInternalForm();
            form.UpdateInfo += this.UpdateInfoInternal;
            form.ManageMultistateValues += ManageMultistateValues;
            form.ManageBinaryValues += ManageBinaryValues;
            form.ManageNotificationClass += ManageNotificationClass;
            form.ManageCalendars += ManageCalendars;
            form.ManageSchedulers += ManageSchedulers;
            form.ManageTrendLogs += ManageTrendLogs;
            form.ManageBacDescription += ManageBacDescription;
            form.ShowObjectsInfo += ShowObjectsInfo;
            form.InstanceModeChanged += InstanceModeChanged;

            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            form.SetInstanceModeEnabled(true);
            form.SetBacNetDescription(false);
            form.EnabledStateManager = false;

            return form;
        }

        /// <summary>
        /// Wires the MD form's line, unit, temperature and consumption events to the handlers
        /// below. The form is told the internal protocol, consumption is enabled, and it is set up
        /// for embedding in the same way as the BACnet form.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalMD form = (frmExternalMD)GetExternalForm();
            form.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            form.ModifyLineNoUpdate += ModifyLineNoUpdate;
            form.AddRemoveUnit += AddRemoveUnit;
            form.ModifyUnit += ModifyUnit;
            form.InitializeMDLine += InitializeMDLine;
            form.UpdateTemperatureMode += UpdateTemperatureMode;
            form.UpdateConsumptionFunction += UpdateConsumptionFunction;
            form.StopUpdate += StopUpdate;

            form.SetInternalProtocol(_internalProtocol);
            form.SetConsumptionEnabled(true);

            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            return form;
        }

        /// <summary>
        /// The generic control is cast to Form before the BACnet side loads its options.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }

        /// <summary>
        /// Passes the stored communication object. Before InitializeExternalComms has run, that
        /// object is null.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMD form = (frmExternalMD)_form;

            mExternal.LoadFormOptions(form, _mComm);
        }

        /// <summary>
        /// Stores the communication object for later option loading, then gives the form the
        /// current line and unit limits. UpdateProjectLicense should run first, so these limits
        /// match the licence.
        /// </summary>
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMD form = (frmExternalMD)frmExternal;

            this._mComm = commObject;

            form.InitializeComms(_mComm);
            form.InitializeLicense(mExternal.MaxLines, mExternal.MaxUnits, false, this._isCarrier);
        }

        /// <summary>
        /// Routes one change-of-value line to the side that owns it. Example: "0...\r\n" loses both
        /// trailing characters and goes to the BACnet parser. Only the BACnet path fills optParam;
        /// the MD path passes true instead.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Strips at most two trailing line-break characters, which covers "\r\n".
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // Lines starting with "0" belong to the BACnet side; all others belong to the MD
                // side.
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
                // The raw line is included in the log, because the caller only sees id and value
                // set to -1.
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);

                // A parse failure is signalled by id -1 and value -1.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Builds the line that writes a new value. Priority is used only on the BACnet side, and
        /// an empty string is returned on any exception.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = Constants.STRING_EMPTY;

            try
            {
                // Column 2 is the BACnet value column; any other column writes through the MD
                // side.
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
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return Constants.STRING_EMPTY;
            }
        }

        /// <summary>
        /// Column 2 selects the BACnet side, as in CreateUpdateValueLine. On failure an empty
        /// string is returned and the error is logged.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;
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
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return Constants.STRING_EMPTY;
            }
        }

        /// <summary>
        /// Returns the BACnet ask line first and the MD ask line second. If either one throws, both
        /// entries are empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[]
                {
                    mInternal.CreateInternalAskValueLine(objConfigID),
                    mExternal.CreateExternalAskValueLine(objConfigID)
                };
            }
            catch (Exception ex)
            {
                string[] emptyLines = new string[] { Constants.STRING_EMPTY, Constants.STRING_EMPTY };

                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return emptyLines;
            }
        }

        #endregion INIT section

        #region Internal Protocol Update section

        /// <summary>
        /// The BACnet side answers whether the object at this index can be written.
        /// </summary>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        #endregion Internal Protocol Update section

        #region External Protocol Update section

        /// <summary>
        /// The MD side answers whether the object at this index can be written.
        /// </summary>
        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        #endregion External Protocol Update section

        #region Internal Protocol Region

        /// <summary>
        /// The BACnet side decides whether the form change needs a save flag, a full grid refresh,
        /// both or neither; this handler only raises the matching events.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needSave = false;
            bool needUpdate = false;

            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref needUpdate);

            if (needSave)
            {
                this.UpdateNeedSave(sender, e);
            }

            if (needUpdate)
            {
                this.UpdateSignalsGridView(Constants.STRING_EMPTY, e);
            }
        }

        /// <summary>
        /// Opens the BACnet side's editor for multistate texts.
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
            this.mInternal.ManageTrendLogs();
        }

        private void ManageBacDescription(object sender, EventArgs e)
        {
            this.mInternal.ManageBacDescription();
        }

        /// <summary>
        /// The info dialog is modal and disposed by the using block when it closes.
        /// </summary>
        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            using (frmObjectsInfo fObjsInfo = new frmObjectsInfo(this.mInternal))
            {
                fObjsInfo.StartPosition = FormStartPosition.CenterParent;
                fObjsInfo.ShowDialog();
            }
        }

        /// <summary>
        /// The sender carries the new instance mode as a boxed enum value. Addresses are
        /// recalculated before save is flagged.
        /// </summary>
        private void InstanceModeChanged(object sender, EventArgs e)
        {
            this.mInternal.InstanceMode = (BacInstanceMode)sender;

            this.UpdateSignalsWithReadMode();

            this.UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Only FIXED mode recalculates instance numbers from line, unit and signal; CUSTOM keeps
        /// the numbers the user typed. The grid is refreshed in either mode.
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            switch (this.mInternal.InstanceMode)
            {
                case BacInstanceMode.FIXED:
                    this.ChangeObjectAddresses();
                    break;
                case BacInstanceMode.CUSTOM:
                    break;
                default:
                    break;
            }

            this.UpdateSignals(null, new EventArgs());
        }

        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < this.mInternal.BacObjects.Count; i++)
            {
                BACNetSrvObject auxObj = new BACNetSrvObject(this.mInternal.BacObjects[i]);
                MdObject auxMDObj = new MdObject(this.mExternal.MdObjects[i]);

                auxObj.BacInstance = this.GetBACInstanceFromMDUnit(auxMDObj.LineIndex, auxMDObj.UnitIndex, auxMDObj.SignalSpecIndex);

                this.mInternal.BacObjects[i] = auxObj;

                var cellModif = new CellModificationModel { ColIndex = this.mInternal.COL_BACID, NewValue = auxObj.BacInstance.ToString(), ObjIndex = -1, RowIndex = auxObj.ConfigID };

                this.UpdateThisSignalGridView(cellModif, new EventArgs());
            }
        }
        #endregion

        #region External Protocol Region

        /// <summary>
        /// Forwards the external form's stop request with an empty string as sender.
        /// </summary>
        private void StopUpdate(object sender, EventArgs e)
        {
            this.StopUpdateSignalsGridView(Constants.STRING_EMPTY, e);
        }

        /// <summary>
        /// Add or remove a unit from the existing project Line/Unit structure.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // Args holds the line index, unit index, needUpdate flag and needSave flag, in that
            // order. Wrong types throw InvalidCastException. The sender is wrapped in a new MdUnit
            // before it is stored.
            MyEventArgs mEvents = (MyEventArgs)e;

            MdUnit unit = new MdUnit((MdUnit)sender);
            int lineIndex = (int)mEvents.Args[0];
            int unitIndex = (int)mEvents.Args[1];
            bool needUpdate = (bool)mEvents.Args[2];
            bool needSave = (bool)mEvents.Args[3];
            // The old Enabled flag is read before the unit is replaced, because the add branch
            // below needs to know whether the unit was off before.
            bool unitOriEnabled = mExternal.LinesList[lineIndex].UnitsList[unitIndex].Enabled;
            bool unitNewEabled = unit.Enabled;

            // An unchanged unit causes no signal changes. The grid is refreshed and save is
            // flagged only when the caller asks for both.
            if (JalvirixMD.MDUnitsEqual(unit, mExternal.LinesList[lineIndex].UnitsList[unitIndex]))
            {
                if (needUpdate && needSave)
                {
                    UpdateSignalsGridView(Constants.STRING_EMPTY, e);
                    UpdateNeedSave(Constants.STRING_EMPTY, e);
                }

                return;
            }

            mExternal.LinesList[lineIndex].UnitsList[unitIndex] = unit;

            // A disabled line or unit loses its signals. A unit that has just been enabled gets
            // new signals. An enabled unit that stays enabled keeps the signals it already has.
            if (!mExternal.LinesList[lineIndex].Enabled || !mExternal.LinesList[lineIndex].UnitsList[unitIndex].Enabled)
            {
                // Should be removed
                this.DeleteUnitSignals(lineIndex, mExternal.LinesList[lineIndex].UnitsList[unitIndex]);
            }
            else if (unitNewEabled && !unitOriEnabled)
            {
                // Should be added
                this.CreateUnitSignals(lineIndex, mExternal.LinesList[lineIndex].UnitsList[unitIndex]);
            }

            // When the unit has changed, the needSave argument is ignored: save is flagged
            // whenever needUpdate is true.
            if (needUpdate)
            {
                UpdateSignalsGridView(Constants.STRING_EMPTY, e);
                UpdateNeedSave(Constants.STRING_EMPTY, e);
            }
        }

        /// <summary>
        /// Modify a unit from the existing project Line/Unit structure and recreate its signals.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            // Args holds the line index, unit index and needUpdate flag. Unlike AddRemoveUnit, the
            // sender object is stored as it is, without wrapping it in a new MdUnit.
            MyEventArgs mEvents = (MyEventArgs)e;
            MdUnit unit = (MdUnit)sender;
            int lineIndex = (int)mEvents.Args[0];
            int unitIndex = (int)mEvents.Args[1];
            bool needUpdate = (bool)mEvents.Args[2];

            if (JalvirixMD.MDUnitsEqual(unit, mExternal.LinesList[lineIndex].UnitsList[unitIndex]))
            {
                return;
            }

            mExternal.LinesList[lineIndex].UnitsList[unitIndex] = unit;

            // A disabled unit is stored with no signals recreated, and save is not flagged.
            if (!unit.Enabled)
            {
                return;
            }

            // Delete comes before create so the unit's new signals take over its old id range
            // without duplicates.
            DeleteUnitSignals(lineIndex, mExternal.LinesList[lineIndex].UnitsList[unitIndex]);
            CreateUnitSignals(lineIndex, mExternal.LinesList[lineIndex].UnitsList[unitIndex]);

            // Save is flagged even when the grid refresh is skipped.
            if (needUpdate)
            {
                UpdateSignalsGridView(Constants.STRING_EMPTY, e);
            }

            UpdateNeedSave(Constants.STRING_EMPTY, e);
        }

        #region InitializeLines

        /// <summary>
        /// The sender must be a List&lt;MdLine&gt;. Global signals are rebuilt first. Each line
        /// rebuild then deletes only objects of its own line, so the global signals with line -1
        /// survive.
        /// </summary>
        private void InitializeSignals(object sender, EventArgs e)
        {
            InitializeGlobalSignals();
            InitializeMDLines(sender, e);
        }

        /// <summary>
        /// Deleting before creating keeps repeated calls from adding a second set of global
        /// signals.
        /// </summary>
        private void InitializeGlobalSignals()
        {
            DeleteGlobalSignals();
            CreateGlobalSignals();

            UpdateNeedSave(Constants.STRING_EMPTY, new EventArgs());
            UpdateSignalsGridView(Constants.STRING_EMPTY, new EventArgs());
        }

        public void CreateGlobalSignals()
        {
            // Global signals are inserted at the position the MD side reports for line -1, unit
            // -1. Existing config ids at or after that position are first shifted up by the seven
            // global signals.
            int idToInsert = mExternal.GetIdToInsert(-1, -1);

            // Example: if GetIdToInsert returns 0 and unit signals hold ids 0 to 16, the shift
            // moves them to 7 to 23, and the global signals take ids 0 to 6.
            int numSignalsToAdd = GetSignalsToAddBroadcast();

            // Shifts ids from idToInsert onward before the new signals are created, making room
            // for them without colliding with existing ids.
            mInternal.IncrementIdxConfig((idToInsert - 1), numSignalsToAdd);
            mExternal.IncrementIdxConfig((idToInsert - 1), numSignalsToAdd);

            CreateGlobalSignalsWithParams(idToInsert);

            // Both lists are re-sorted by ConfigID so their positions line up again after the
            // insertion.
            this.mInternal.BacObjects = this.mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            this.mExternal.MdObjects = this.mExternal.MdObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void DeleteGlobalSignals()
        {
            // Deletes in descending ConfigID order, so removing one row does not shift the ids of
            // the rows still to be deleted. The same holds for the other delete loops.
            var broadcastSignals = mExternal.MdObjects.Where(x => x.LineIndex == -1 && x.UnitIndex == -1)
                                                      .ToList()
                                                      .OrderByDescending(x => x.ConfigID)
                                                      .ToList();

            foreach (var item in broadcastSignals)
            {
                this.DeleteObject(item.ConfigID);
            }
        }

        /// <summary>
        /// Replaces LinesList with a copy of the given list and gives each line a fresh copy of its
        /// units list before rebuilding it. The line objects themselves come from the sender and
        /// are changed in place. Each line's Index must equal its position, because
        /// InitializeMDLine stores it at LinesList[Index].
        /// </summary>
        private void InitializeMDLines(object sender, EventArgs e)
        {
            List<MdLine> newLines = (List<MdLine>)sender;

            mExternal.LinesList = newLines.ToList();

            // Initialize all Lines and Devices (if enabled)
            for (int i = 0; i < newLines.Count; i++)
            {
                MdLine bEMSLine = newLines[i];
                bEMSLine.UnitsList = newLines[i].UnitsList.ToList();

                mExternal.LinesList[i] = bEMSLine;

                // The index argument is not read by InitializeMDLine, which uses the line's own
                // Index. The refresh and save events fire once per line.
                InitializeMDLine(mExternal.LinesList[i], new MyEventArgs(new object[] { i }));
            }
        }

        /// <summary>
        /// Rebuilds all signals of one line: the line is stored, its old objects are deleted from
        /// the highest ConfigID down, and, if the line is enabled, a block is created for each
        /// enabled unit.
        /// </summary>
        private void InitializeMDLine(object sender, EventArgs e)
        {
            var newLine = new MdLine((MdLine)sender);

            // The line is stored before its signals are rebuilt, because CreateUnitSignals and the
            // name lookup read units from LinesList.
            mExternal.LinesList[newLine.Index] = newLine;

            // Global signals have LineIndex -1, so they never match here and survive a line
            // rebuild.
            var toRemove = mExternal.MdObjects.Where(x => x.LineIndex == newLine.Index)
                                              .ToList()
                                              .OrderByDescending(x => x.ConfigID)
                                              .ToList();

            // Delete MD signals
            foreach (var item in toRemove)
            {
                DeleteObject(item.ConfigID);
            }

            if (mExternal.LinesList[newLine.Index].Enabled)
            {
                // Units are created in UnitsList order, and each block is placed where the MD side
                // reports it belongs.
                foreach (var un in mExternal.LinesList[newLine.Index].UnitsList)
                {
                    if (un.Enabled)
                    {
                        this.CreateUnitSignals(newLine.Index, un);
                    }
                }
            }

            this.UpdateSignalsGridView(Constants.STRING_EMPTY, e);
            this.UpdateNeedSave(Constants.STRING_EMPTY, e);
        }

        /// <summary>
        /// Must equal the seven signals created in CreateGlobalSignalsWithParams.
        /// </summary>
        private int GetSignalsToAddBroadcast()
        {
            return 7;
        }

        private int CalculteIdToInsertBroadcast(int lineIdx)
        {
            List<MdObject> listDdc = mExternal.MdObjects
                .Where(x => (x.LineIndex < lineIdx))
                .ToList();

            if (listDdc.Count == 0)
            {
                return 0;
            }

            return listDdc.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Always returns position 0.
        /// </summary>
        private int CalculteIdToInsertGeneral()
        {
            return 0;
        }

        #region Broadcast
        /// <summary>
        /// Removes all broadcast signals with line index.
        /// </summary>
        private void DeleteBroadcastSignals(int lineIdx)
        {
            // Selects objects of the given line that have no unit, from the highest ConfigID down.
            var remainingSig = mExternal.MdObjects.Where(x => x.LineIndex == lineIdx && x.UnitIndex == -1)
                                                    .ToList()
                                                    .OrderByDescending(x => x.ConfigID)
                                                    .ToList();

            foreach (var item in remainingSig)
            {
                this.DeleteObject(item.ConfigID);
            }
        }
        #endregion Broadcast
        #region Units
        /// <summary>
        /// Stores a changed unit without touching its signals or the grid, and only flags save.
        /// Args holds the line and unit indexes.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs mEvents = (MyEventArgs)e;
            MdUnit unit = (MdUnit)sender;
            int lineIndex = (int)mEvents.Args[0];
            int unitIndex = (int)mEvents.Args[1];

            if (JalvirixMD.MDUnitsEqual(unit, mExternal.LinesList[lineIndex].UnitsList[unitIndex]))
            {
                return;
            }

            mExternal.LinesList[lineIndex].UnitsList[unitIndex] = unit;

            UpdateNeedSave(Constants.STRING_EMPTY, e);
        }
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            // The sender is the new temperature mode. A full rebuild follows, because the BACnet
            // units (62 or 64) and the allowed-values descriptions are fixed when each object is
            // created.
            mExternal.TemperatureMode = (MdTemperatureMode)sender;

            // Snapshots are taken before rebuilding, because InitializeSignals replaces every
            // signal.
            List<BACNetSrvObject> _userBACObjects = mInternal.BacObjects.ToList();
            List<MdObject> _userMDObjects = mExternal.MdObjects.ToList();

            InitializeSignals(mExternal.LinesList, new EventArgs());

            // User settings are restored before save is flagged. InitializeGlobalSignals has
            // already flagged save and refreshed the grid during the rebuild.
            RestoreUserConfig(_userBACObjects, _userMDObjects);

            this.UpdateNeedSave(Constants.STRING_EMPTY, e);
        }

        /// <summary>
        /// Stores a copy of the line without rebuilding signals, so changing Enabled through this
        /// path adds or removes nothing.
        /// </summary>
        private void ModifyLineNoUpdate(object sender, EventArgs e)
        {
            MdLine newLine = new MdLine((MdLine)sender);

            mExternal.LinesList[newLine.Index] = newLine;

            UpdateNeedSave(Constants.STRING_EMPTY, e);
        }

        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            ConsumptionFunction item = (ConsumptionFunction)sender;

            // Only changes to enabled, signal mode or units alter the set of signals. Other
            // changes (for example meter assignments) are stored without rebuilding.
            bool eq = mExternal.ConsumptionFunc.Enabled == item.Enabled
                && mExternal.ConsumptionFunc.SignalMode == item.SignalMode
                && mExternal.ConsumptionFunc.Units == item.Units;

            // The stored function is always replaced by a new one built from the item, even when
            // no rebuild follows.
            mExternal.ConsumptionFunc = new ConsumptionFunction(item);

            if (!eq)
            {
                InitializeAndRestore();
            }

            UpdateNeedSave(Constants.STRING_EMPTY, e);
        }

        private void DeleteUnitSignals(int lineIdx, MdUnit unit)
        {
            // Matches by line and by the unit's Index, so the unit passed in must carry the same
            // Index as when its signals were created.
            var remainingSig = mExternal.MdObjects.Where(x => x.LineIndex == lineIdx && x.UnitIndex == unit.Index)
                                                  .ToList()
                                                  .OrderByDescending(x => x.ConfigID)
                                                  .ToList();
            foreach (var item in remainingSig)
            {
                this.DeleteObject(item.ConfigID);
            }
        }

        /// <summary>
        /// Works like CreateGlobalSignals but uses GetSignalsToAdd for the count. Example: general
        /// consumption and an insert point of 7 shift ids 7 and above by 20, and the new unit takes
        /// ids 7 to 26.
        /// </summary>
        public void CreateUnitSignals(int lineIdx, MdUnit unit)
        {
            int idToInsert = mExternal.GetIdToInsert(unit.Index, lineIdx);

            int numSignalsToAdd = GetSignalsToAdd();

            mInternal.IncrementIdxConfig((idToInsert - 1), numSignalsToAdd);
            mExternal.IncrementIdxConfig((idToInsert - 1), numSignalsToAdd);

            this.CreateSignalsWithParams(lineIdx, unit, idToInsert);

            this.mInternal.BacObjects = this.mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            this.mExternal.MdObjects = this.mExternal.MdObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates the seven global pairs at consecutive config ids starting at position, or at the
        /// end of the list when position is -1. The last call of each group does not increment, so
        /// the ids run from position to position + 6.
        /// </summary>
        private void CreateGlobalSignalsWithParams(int position)
        {
            int cfgId;

            if (position == -1)
            {
                // Appending uses the BACnet list's Count, which matches the MD side only while
                // both lists have the same length.
                cfgId = mInternal.BacObjects.Count;
            }
            else
            {
                cfgId = position;
            }

            // BACnet engineering units for temperatures: 62 in Celsius mode, 64 in Fahrenheit.
            int units = 62;

            if (mExternal.TemperatureMode == MdTemperatureMode.FAHRENHEIT)
            {
                units = 64;
            }

            // <<MD>/COM_INFO<x1>/GLOBAL_POWER_BEHAVIOURS<0-0>>>
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_ONOFF, cfgId++, BacnetType.BO, true, -1, 0, true, true);        // ON_OFF pb
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_MODE, cfgId++, BacnetType.MO, true, -1, 0, true, true, 0);      // Mode pb
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_FANSPEED, cfgId++, BacnetType.MO, true, -1, 1, true, true, 1);    // Fan Speed pb
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_VANEPOS, cfgId++, BacnetType.BO, true, -1, 1, true, true, 2);      // Vane position pb
            // The setpoint is analog: it takes the temperature units and has no state text (-1).
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_SETPOINT, cfgId++, BacnetType.AO, true, units, -1, true, true);   // Setpoint pb
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_OPMODE_FORCE, cfgId++, BacnetType.BO, true, -1, 4, true, true);   // operation mode forcing pb
            CreateMDBacNetObject(-1, -1, SIG_BAC_MD_GLOBAL_RC_LOCK, cfgId, BacnetType.BO, true, -1, 3, true, true);   // remote control lock (on-off) pb

            // The config id is reset so the MD objects get the same ids as the BACnet objects just
            // created, pair by pair.
            if (position == -1)
            {
                cfgId = mInternal.BacObjects.Count;
            }
            else
            {
                cfgId = position;
            }

            // <<MD>/COM_INFO<x1>/IU_INFO<1-x2>>>
            mExternal.CreateMDObject(cfgId, cfgId++, -1, -1, true, true, false, JalvirixMD.SIG_ALL_ONOFF, SIG_BAC_MD_GLOBAL_ONOFF);
            mExternal.CreateMDObject(cfgId, cfgId++, -1, -1, true, true, false, JalvirixMD.SIG_ALL_MODE, SIG_BAC_MD_GLOBAL_MODE);
            mExternal.CreateMDObject(cfgId, cfgId++, -1, -1, true, true, false, JalvirixMD.SIG_ALL_FANSPEED, SIG_BAC_MD_GLOBAL_FANSPEED);
            mExternal.CreateMDObject(cfgId, cfgId++, -1, -1, true, true, false, JalvirixMD.SIG_ALL_VANES_UD, SIG_BAC_MD_GLOBAL_VANEPOS);
            mExternal.CreateMDObject(cfgId, cfgId++, -1, -1, true, true, false, JalvirixMD.SIG_ALL_SETPOINT, SIG_BAC_MD_GLOBAL_SETPOINT);
            mExternal.CreateMDObject(cfgId, cfgId++, -1, -1, true, true, false, JalvirixMD.SIG_ALL_MODE_FORCE, SIG_BAC_MD_GLOBAL_OPMODE_FORCE);
            mExternal.CreateMDObject(cfgId, cfgId, -1, -1, true, true, false, JalvirixMD.SIG_ALL_RC_LOCK, SIG_BAC_MD_GLOBAL_RC_LOCK);
        }

        private void CreateSignalsWithParams(int lineIdx, MdUnit unit, int configID = -1)
        {
            int cfgId;

            if (configID == -1)
            {
                cfgId = mInternal.BacObjects.Count;
            }
            else
            {
                cfgId = configID;
            }

            int unitIdx = unit.Index;
            int units = 62;
            MdType mdUnitType = JalvirixMD.GetTypeByUnitType(unit.Type);

            if (mExternal.TemperatureMode == MdTemperatureMode.FAHRENHEIT)
            {
                units = 64;
            }

            // <<MD>/LINE_INFO<x1-x2>/UNIT_INFO<y1-y2>/GENERAL_POWER_BEHAVIOURS<0-0>>>
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_ONOFF_S, cfgId++, BacnetType.BI, true, -1, 0, false, false);       // ON_OFF_READ pb
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_ONOFF_C, cfgId++, BacnetType.BO, true, -1, 0, false, false);       // ON_OFF_RED_WRITE pb
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_MODE_S, cfgId++, BacnetType.MI, true, -1, 0, false, false);       // MODE_READ pb
            // Only the mode, fan speed and vane write objects carry conversion ids on the BACnet
            // side. On the MD side the matching read objects carry them, marked inverted.
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_MODE_C, cfgId++, BacnetType.MO, true, -1, 0, false, false, conversionID: 0);       // MODE_WRITE pb
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_SETPOINT_S, cfgId++, BacnetType.AI, true, units, -1, false, false);   // SETPOINT_READ pb
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_SETPOINT_C, cfgId++, BacnetType.AO, true, units, -1, false, false);   // SETPOINT_WRITE pb
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_FANSPEED_S, cfgId++, BacnetType.MI, true, -1, 1, false, false);   // FANSPEED_READ pb
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_FANSPEED_C, cfgId++, BacnetType.MO, true, -1, 1, false, false, conversionID: 1);   // FANSPEED_WRITE pb
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_VANEPOS_S, cfgId++, BacnetType.BI, true, -1, 1, false, false);   // VANEPOS_READ pb
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_VANEPOS_C, cfgId++, BacnetType.BO, true, -1, 1, false, false, conversionID: 2);   // VANEPOS_WRITE pb

            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_ROOMTEMP_S, cfgId++, BacnetType.AI, true, units, -1, false, false);  // ROOMTEMP_READ pb

            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_UNIT_ERRORCODE_S, cfgId++, BacnetType.AI, true, 95, -1, false, false); // unit error code read pb
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_COMMERROR_S, cfgId++, BacnetType.BI, true, -1, 2, false, false); // communication error IU read pb

            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_RC_LOCK_S, cfgId++, BacnetType.BI, true, -1, 3, false, false); // remote control lock read pb
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_RC_LOCK_C, cfgId++, BacnetType.BO, true, -1, 3, false, false); // remote control lock write pb

            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_OPMODE_FORCE_S, cfgId++, BacnetType.BI, true, -1, 4, false, false); // opertaion mode force read pb
            CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_OPMODE_FORCE_C, cfgId++, BacnetType.BO, true, -1, 4, false, false); // operation mode force write pb

            // The number of signals created here must equal GetSignalsToAdd. Totalizer mode adds 3
            // signals to the base 17, giving 20; heat/cool mode adds 6, giving 23. Otherwise the
            // id shift done beforehand and the objects actually created would not agree.
            if (this.mExternal.ConsumptionFunc.Enabled)
            {
                // In kWh mode conversion 3 is applied. Otherwise no conversion is applied (-1).
                int units2 = this.mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 3 : -1;
                int iuIndex2 = this.mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? SIG_BAC_MD_CONS_TOTAL : SIG_BAC_MD_CONS_TODAY;

                if (this.mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_CONS_YESTERDAY, cfgId++, BacnetType.AI, true, iuIndex2, 0, false, false, conversionID: units2);
                    CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_CONS_TODAY, cfgId++, BacnetType.AI, true, iuIndex2, 0, false, false, conversionID: units2);
                    CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_CONS_TOTAL, cfgId++, BacnetType.AI, true, iuIndex2, 0, false, false, conversionID: units2);
                }
                else
                {
                    CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_CONS_YESTERDAY_HEAT, cfgId++, BacnetType.AI, true, iuIndex2, 0, false, false, conversionID: units2);
                    CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_CONS_TODAY_HEAT, cfgId++, BacnetType.AI, true, iuIndex2, 0, false, false, conversionID: units2);
                    CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_CONS_TOTAL_HEAT, cfgId++, BacnetType.AI, true, iuIndex2, 0, false, false, conversionID: units2);

                    CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_CONS_YESTERDAY_COOL, cfgId++, BacnetType.AI, true, iuIndex2, 0, false, false, conversionID: units2);
                    CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_CONS_TODAY_COOL, cfgId++, BacnetType.AI, true, iuIndex2, 0, false, false, conversionID: units2);
                    CreateMDBacNetObject(lineIdx, unitIdx, SIG_BAC_MD_CONS_TOTAL_COOL, cfgId++, BacnetType.AI, true, iuIndex2, 0, false, false, conversionID: units2);
                }
            }

            // As with the BACnet side, the counter restarts at the same base so each MD object
            // shares its config id with its BACnet partner. When configID is -1 the base is taken
            // from MdObjects.Count, which matches only while both lists have the same length.
            if (configID == -1)
            {
                cfgId = mExternal.MdObjects.Count;
            }
            else
            {
                cfgId = configID;
            }

            // <<MD>/LINE_INFO<x1-x2>/UNIT_INFO<y1-y2>/IU_INFO<x1-y2>>>

            // 0 - On Off read
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_ONOFF, SIG_BAC_MD_ONOFF_S);

            // 1 - On Off write
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, false, JalvirixMD.SIG_IU_ONOFF, SIG_BAC_MD_ONOFF_C);

            // 2 - MODE_READ
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_MODE, SIG_BAC_MD_MODE_S, conversionID: 0, conversionInverted: true);

            // 3 - MODE_WRITE
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, false, JalvirixMD.SIG_IU_MODE, SIG_BAC_MD_MODE_C);

            // 4 - SETPOINT_READ
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_SETPOINT, SIG_BAC_MD_SETPOINT_S);

            // 5 - SETPOINT_WRITE
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, false, JalvirixMD.SIG_IU_SETPOINT, SIG_BAC_MD_SETPOINT_C);

            // 6 - FANSPEED_READ
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_FANSPEED, SIG_BAC_MD_FANSPEED_S, conversionID: 1, conversionInverted: true);

            // 7 - FANSPEED_WRITE
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, false, JalvirixMD.SIG_IU_FANSPEED, SIG_BAC_MD_FANSPEED_C);

            // 8 - VANEPOS_READ
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_VANES_UD, SIG_BAC_MD_VANEPOS_S, conversionID: 2, conversionInverted: true);

            // 9 - VANEPOS_WRITE
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, false, JalvirixMD.SIG_IU_VANES_UD, SIG_BAC_MD_VANEPOS_C);

            // ROOMTEMP_READ
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_ROOMTEMP, SIG_BAC_MD_ROOMTEMP_S);
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_ERRORCODE, SIG_BAC_MD_UNIT_ERRORCODE_S);
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_COMMERROR, SIG_BAC_MD_COMMERROR_S);

            // Remote control lock read / write
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_RC_LOCK, SIG_BAC_MD_RC_LOCK_S);
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, false, JalvirixMD.SIG_IU_RC_LOCK, SIG_BAC_MD_RC_LOCK_C);

            // Operation mode forcing read / write
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_MODE_FORCE, SIG_BAC_MD_OPMODE_FORCE_S);
            mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, false, JalvirixMD.SIG_IU_MODE_FORCE, SIG_BAC_MD_OPMODE_FORCE_C);

            if (this.mExternal.ConsumptionFunc.Enabled)
            {
                // The conversion index follows the same kWh rule as on the BACnet side: 3 in kWh
                // mode and -1 otherwise.
                int convIndex = this.mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 3 : -1;

                if (this.mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    // Total consumption
                    mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_CONSUMPTION_YEST, SIG_BAC_MD_CONS_YESTERDAY, conversionID: convIndex, conversionInverted: true);
                    mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_CONSUMPTION_TODAY, SIG_BAC_MD_CONS_TODAY, conversionID: convIndex, conversionInverted: true);
                    mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_CONSUMPTION_TOTAL, SIG_BAC_MD_CONS_TOTAL, conversionID: convIndex, conversionInverted: true);
                }
                else
                {
                    // Heat / Cool consumption
                    mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_CONSUMPTION_YEST_HEAT, SIG_BAC_MD_CONS_YESTERDAY_HEAT, conversionID: convIndex, conversionInverted: true);
                    mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_CONSUMPTION_TODAY_HEAT, SIG_BAC_MD_CONS_TODAY_HEAT, conversionID: convIndex, conversionInverted: true);
                    mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_CONSUMPTION_TOTAL_HEAT, SIG_BAC_MD_CONS_TOTAL_HEAT, conversionID: convIndex, conversionInverted: true);

                    mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_CONSUMPTION_YEST_COOL, SIG_BAC_MD_CONS_YESTERDAY_COOL, conversionID: convIndex, conversionInverted: true);
                    mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_CONSUMPTION_TODAY_COOL, SIG_BAC_MD_CONS_TODAY_COOL, conversionID: convIndex, conversionInverted: true);
                    mExternal.CreateMDObject(cfgId, cfgId++, lineIdx, unitIdx, false, true, true, JalvirixMD.SIG_IU_CONSUMPTION_TOTAL_COOL, SIG_BAC_MD_CONS_TOTAL_COOL, conversionID: convIndex, conversionInverted: true);
                }
            }
        }

        /// <summary>
        /// Creates one BACnet object whose name, instance number and allowed-values text are all
        /// derived from the line, unit and signal index, so a signal keeps the same name and
        /// instance each time it is recreated.
        /// </summary>
        private void CreateMDBacNetObject(int lineIdx, int unitIdx, int idxSignal, int cfgID, BacnetType type, bool active, int units, int stateIndex, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // The same cfgID fills both id parameters. The description is the allowed-values text
            // for the current temperature mode, so it is fixed at creation and is refreshed only
            // by a rebuild.
            mInternal.CreateBacNetObject(this.GetBACNameFromIndex(lineIdx, unitIdx, idxSignal), type, active, units, stateIndex, -1, -1, cfgID, cfgID, isVirtual, true, this.GetBACInstanceFromMDUnit(lineIdx, unitIdx, idxSignal), -1, isGeneral, description: this.GetAllowedValues(unitIdx, idxSignal, this.mExternal.TemperatureMode), conversionID: conversionID, conversionInverted: conversionInverted);
        }

        private int GetBACInstanceFromMDUnit(int lineIdx, int IUIdx, int signalSpecIndex = 0)
        {
            int lastNumber;

            // Global signals (unit -1) return the bare offset, with no line or unit base.
            if (IUIdx == -1)
            {
                // Example: global fan speed returns 1 and global remote control lock returns 3. An
                // unknown global index returns -1.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_MD_GLOBAL_ONOFF:
                        lastNumber = 0;
                        break;

                    case SIG_BAC_MD_GLOBAL_MODE:
                        lastNumber = 0;
                        break;

                    case SIG_BAC_MD_GLOBAL_FANSPEED:
                        lastNumber = 1;
                        break;

                    case SIG_BAC_MD_GLOBAL_VANEPOS:
                        lastNumber = 1;
                        break;

                    case SIG_BAC_MD_GLOBAL_SETPOINT:
                        lastNumber = 0;
                        break;

                    case SIG_BAC_MD_GLOBAL_OPMODE_FORCE:
                        lastNumber = 2;
                        break;

                    case SIG_BAC_MD_GLOBAL_RC_LOCK:
                        lastNumber = 3;
                        break;

                    default:
                        lastNumber = -1;
                        break;
                }

                return ((lastNumber));
            }

            switch (signalSpecIndex)
            {
                case SIG_BAC_MD_ONOFF_S:
                    lastNumber = 0;
                    break;

                case SIG_BAC_MD_ONOFF_C:
                    lastNumber = 0;
                    break;

                case SIG_BAC_MD_MODE_S:
                    lastNumber = 0;
                    break;

                case SIG_BAC_MD_MODE_C:
                    lastNumber = 0;
                    break;

                case SIG_BAC_MD_SETPOINT_S:
                    lastNumber = 0;
                    break;

                case SIG_BAC_MD_SETPOINT_C:
                    lastNumber = 0;
                    break;

                case SIG_BAC_MD_FANSPEED_S:
                    lastNumber = 1;
                    break;

                case SIG_BAC_MD_FANSPEED_C:
                    lastNumber = 1;
                    break;

                case SIG_BAC_MD_VANEPOS_S:
                    lastNumber = 1;
                    break;

                case SIG_BAC_MD_VANEPOS_C:
                    lastNumber = 1;
                    break;

                case SIG_BAC_MD_ROOMTEMP_S:
                    lastNumber = 1;
                    break;

                case SIG_BAC_MD_UNIT_ERRORCODE_S:
                    lastNumber = 2;
                    break;

                case SIG_BAC_MD_COMMERROR_S:
                    lastNumber = 2;
                    break;

                case SIG_BAC_MD_RC_LOCK_S:
                    lastNumber = 3;
                    break;

                case SIG_BAC_MD_RC_LOCK_C:
                    lastNumber = 2;
                    break;

                case SIG_BAC_MD_OPMODE_FORCE_S:
                    lastNumber = 4;
                    break;

                case SIG_BAC_MD_OPMODE_FORCE_C:
                    lastNumber = 3;
                    break;

                case SIG_BAC_MD_CONS_YESTERDAY:
                    lastNumber = 3;
                    break;

                case SIG_BAC_MD_CONS_TODAY:
                    lastNumber = 4;
                    break;

                case SIG_BAC_MD_CONS_TOTAL:
                    lastNumber = 5;
                    break;

                case SIG_BAC_MD_CONS_YESTERDAY_HEAT:
                    lastNumber = 6;
                    break;

                case SIG_BAC_MD_CONS_TODAY_HEAT:
                    lastNumber = 7;
                    break;

                case SIG_BAC_MD_CONS_TOTAL_HEAT:
                    lastNumber = 8;
                    break;

                case SIG_BAC_MD_CONS_YESTERDAY_COOL:
                    lastNumber = 9;
                    break;

                case SIG_BAC_MD_CONS_TODAY_COOL:
                    lastNumber = SIG_BAC_MD_ROOMTEMP_S;
                    break;

                case SIG_BAC_MD_CONS_TOTAL_COOL:
                    lastNumber = SIG_BAC_MD_UNIT_ERRORCODE_S;
                    break;

                default:
                    lastNumber = -1;
                    break;
            }

            // Per-unit instance numbers are built as (unit + 1) * 100 + line * 20000 + offset.
            // Example: line 0, unit 2, room temperature (offset 1) gives 3 * 100 + 0 + 1 = 301.
            // Several signals share an offset, so instances repeat within a unit; the duplicate
            // ObjectID check in CheckObjects reports them.
            return (((IUIdx + 1) * 100) + (lineIdx * 20000) + lastNumber);
        }

        private string GetBACNameFromIndex(int lineIdx, int IUIdx, int signalSpecIndex)
        {
            // Global signals get fixed names, so their names stay the same whether or not
            // automatic naming is on.
            if (IUIdx == -1)
            {
                // Example: global mode is named "Mode (all units)". An unknown global index gives
                // an empty name.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_MD_GLOBAL_ONOFF:
                        return "On/Off (all units)";

                    case SIG_BAC_MD_GLOBAL_MODE:
                        return "Mode (all units)";

                    case SIG_BAC_MD_GLOBAL_FANSPEED:
                        return "FanSpeed (all units)";

                    case SIG_BAC_MD_GLOBAL_VANEPOS:
                        return "Vane Position (all units)";

                    case SIG_BAC_MD_GLOBAL_SETPOINT:
                        return "Temperature Setpoint (all units)";

                    case SIG_BAC_MD_GLOBAL_OPMODE_FORCE:
                        return "Operating mode force (all Units)";

                    case SIG_BAC_MD_GLOBAL_RC_LOCK:
                        return "Remote control lock (all units)";

                    default:
                        return "";
                }
            }

            if (IUIdx != -1)
            {
                // The unit is read from LinesList, so the line must be stored before its signals
                // are named. An out-of-range line or unit index throws here.
                MdUnit unit = mExternal.LinesList[lineIdx].UnitsList[IUIdx];

                // The name prefix uses the unit's bus address plus one, zero-padded to two digits,
                // not its list index. Example: IUAddress 4 gives "U05_".
                string signalPrefix = "U" + (unit.IUAddress + 1).ToString("00");
                signalPrefix += "_";

                // Example: IUAddress 4 with SIG_BAC_MD_SETPOINT_C gives "U05_Setpoint_C". An
                // unknown index returns an empty name, not the prefix alone.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_MD_ONOFF_S:
                        return signalPrefix += "On/Off_S";

                    case SIG_BAC_MD_ONOFF_C:
                        return signalPrefix += "On/Off_C";

                    case SIG_BAC_MD_MODE_S:
                        return signalPrefix += "Mode_S";

                    case SIG_BAC_MD_MODE_C:
                        return signalPrefix += "Mode_C";

                    case SIG_BAC_MD_SETPOINT_S:
                        return signalPrefix += "Setpoint_S";

                    case SIG_BAC_MD_SETPOINT_C:
                        return signalPrefix += "Setpoint_C";

                    case SIG_BAC_MD_FANSPEED_S:
                        return signalPrefix += "FanSpeed_S";

                    case SIG_BAC_MD_FANSPEED_C:
                        return signalPrefix += "FanSpeed_C";

                    case SIG_BAC_MD_VANEPOS_S:
                        return signalPrefix += "Vane Position_S";

                    case SIG_BAC_MD_VANEPOS_C:
                        return signalPrefix += "Vane Position_C";

                    case SIG_BAC_MD_ROOMTEMP_S:
                        return signalPrefix += "Room Temperature";

                    case SIG_BAC_MD_UNIT_ERRORCODE_S:
                        return signalPrefix += "Unit Error Code";

                    case SIG_BAC_MD_COMMERROR_S:
                        return signalPrefix += "Communication Error IU";

                    case SIG_BAC_MD_RC_LOCK_S:
                        return signalPrefix += "Remote control lock_S";

                    case SIG_BAC_MD_RC_LOCK_C:
                        return signalPrefix += "Remote control lock_C";

                    case SIG_BAC_MD_OPMODE_FORCE_S:
                        return signalPrefix += "Operating mode force_S";

                    case SIG_BAC_MD_OPMODE_FORCE_C:
                        return signalPrefix += "Operating mode force_C";

                    case SIG_BAC_MD_CONS_YESTERDAY:
                        return signalPrefix += "Consumption_Yesterday_S";

                    case SIG_BAC_MD_CONS_TODAY:
                        return signalPrefix += "Consumption_Today_S";

                    case SIG_BAC_MD_CONS_TOTAL:
                        return signalPrefix += "Consumption_Total_S";

                    case SIG_BAC_MD_CONS_YESTERDAY_HEAT:
                        return signalPrefix += "Consumption_Yesterday_Heat_S";

                    case SIG_BAC_MD_CONS_TODAY_HEAT:
                        return signalPrefix += "Consumption_Today_Heat_S";

                    case SIG_BAC_MD_CONS_TOTAL_HEAT:
                        return signalPrefix += "Consumption_Total_Heat_S";

                    case SIG_BAC_MD_CONS_YESTERDAY_COOL:
                        return signalPrefix += "Consumption_Yesterday_Cool_S";

                    case SIG_BAC_MD_CONS_TODAY_COOL:
                        return signalPrefix += "Consumption_Today_Cool_S";

                    case SIG_BAC_MD_CONS_TOTAL_COOL:
                        return signalPrefix += "Consumption_Total_Cool_S";

                    default:
                        return "";
                }
            }

            return "";
        }

        /// <summary>
        /// Must stay equal to the number of signals CreateSignalsWithParams creates for each mode.
        /// </summary>
        private int GetSignalsToAdd()
        {
            // Example: the base block has 17 signals. General consumption adds 3 (20), and
            // heat/cool consumption adds 6 (23).
            if (this.mExternal.ConsumptionFunc.Enabled)
            {
                if (this.mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    return 20;
                }
                else
                {
                    return 23;
                }
            }
            else
            {
                return 17;
            }
        }

        private int CalculteIdToInsert(int lineIdx, int selectedUnit)
        {
            // Returns the id just after the last object of a lower unit on the same line, or 0
            // when there is none.
            List<MdObject> listDdc = mExternal.MdObjects.Where(x => (x.LineIndex == lineIdx) && (x.UnitIndex < selectedUnit)).ToList();

            if (listDdc.Count == 0)
            {
                return 0;
            }

            return listDdc.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }
        #endregion Units
        #endregion InitializeLines

        #endregion External Protocol Region

        #region External functions

        #region Validation

        #region CheckThisRows

        /// <summary>
        /// BACnet row checks are delegated to the BACnet side, which updates isCorrect.
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// MD row checks are delegated to the MD side in the same way.
        /// </summary>
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        #endregion

        #region ValidateCell

        /// <summary>
        /// Routes a cell check by column block; MD columns are shifted down to their own index.
        /// Example: with 10 BACnet columns, grid column 12 is checked as MD column 2. Columns past
        /// both blocks pass without a check.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation what;

            if (colIndex < mInternal.ColumnsCount)
            {
                return this.mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out what);
            }
            if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out what);
            }

            return true;
        }

        #endregion

        #endregion

        #endregion

        #region UPDATE VALUES

        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref String message)
        {
            // Warns only when a device is connected, there are two lines, and BACnet media is off.
            // With MaxLines fixed at 1, this branch is never taken.
            if (connectedDevice != null && mExternal.MaxLines == 2 && (!this.mInternal.Media))
            {
                message = Resources.message_low_bacip_media;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the BACnet side adds a worksheet; this project adds no MD worksheet.
        /// </summary>
        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            this.mInternal.GetExcelSheet(_workBookClosed);
        }
        #endregion

        #region TEST
        /// <summary>
        /// Test helper that assigns a fixed BACnet password.
        /// </summary>
        public override void SetValidPasswordsTest()
        {
            this.mInternal.Password = "admin";
        }

        #endregion
        /// <summary>
        /// Reset is offered only when consumption is enabled and its restart option is also set.
        /// </summary>
        internal override bool GetEnabledResetConsumptions()
        {
            return this.mExternal.ConsumptionFunc.Enabled && this.mExternal.ConsumptionFunc.EnableRestartConsumption;
        }

        #region UPDATE PROJECT

        /// <summary>
        /// Compares the device's application version with a fixed minimum using System.Version
        /// ordering, where each component is compared in turn. A null device or version throws;
        /// that is caught and treated as compatible.
        /// </summary>
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version appVersion = new Version(connectedDevice.AppVersion);
                Version compatVersion = new Version("1.0.1.0");

                if (appVersion < compatVersion)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message);
                // If the device version cannot be parsed, the device is treated as compatible.
                return true;
            }
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version(0, 0, 0, 0) || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Conversions and state texts are rebuilt before the signals, so the recreated objects
        /// refer to fresh tables. The snapshot, rebuild and restore then follow the same sequence
        /// as a temperature-mode change.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            this.InitializeConversions();
            this.InitializeStateTexts();

            List<BACNetSrvObject> _userBACObjects = mInternal.BacObjects.ToList();
            List<MdObject> _userMDObjects = mExternal.MdObjects.ToList();

            InitializeSignals(mExternal.LinesList, new EventArgs());

            RestoreUserConfig(_userBACObjects, _userMDObjects);
        }

        /// <summary>
        /// Matches old and new signals by line, unit and both signal indexes, then copies back only
        /// the settings the user can edit. Old signals with no match in the new set are dropped.
        /// </summary>
        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<MdObject> _userMDObjects)
        {
            // The old MD snapshot is read at the same position as the old BACnet snapshot, so the
            // snapshots must also have been parallel. Example: a setpoint moved from position 30
            // to 37 by a rebuild is found through FindIndex, and its name is restored.
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                // Relies on the new BacObjects and MdObjects being parallel, so the MD match
                // position also selects the BACnet object.
                int searchIndex = mExternal.MdObjects.FindIndex(x => x.LineIndex == _userMDObjects[i].LineIndex && x.UnitIndex == _userMDObjects[i].UnitIndex && x.SignalSpecIndex == _userMDObjects[i].SignalSpecIndex && x.SignalIndex == _userMDObjects[i].SignalIndex);

                if (searchIndex != -1)
                {
                    // The object is read, changed and written back, which works whether
                    // BACNetSrvObject is a class or a struct. Instance, type and ConfigID come
                    // from the rebuild; only the five copied fields are restored.
                    BACNetSrvObject auxObj = mInternal.BacObjects[searchIndex];

                    auxObj.Active = _userBACObjects[i].Active;
                    auxObj.Name = _userBACObjects[i].Name;
                    auxObj.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
                    auxObj.Cov = _userBACObjects[i].Cov;
                    auxObj.NcConfig = _userBACObjects[i].NcConfig;

                    mInternal.BacObjects[searchIndex] = auxObj;
                }
            }
        }

        /// <summary>
        /// Rebuilds the operation and remapping tables from scratch and leaves the filters empty.
        /// Operation ids 0 to 4 and remapping ids 0 to 2 are the indexes the signal creators refer
        /// to. Example: REMAP_MODE turns 2 into 3 and 4 into 0.
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            // ---- Operations -----

            // Operation On-Off
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));

            // Operation Mode
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));

            // Operation FanSpeed gen
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));

            // Slat angle
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.ARITH, 3, 1, 0, 0));
            // The two slat operations use opposite signs of the same parameter, one for each
            // direction.
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.ARITH, -3, 1, 0, 0));

            // ---- Ramapings -----

            mRemappings.Clear();

            // #REMAP_MODE: <0 1>, <1 4>, <2 3>, <3 2>, <4 0>
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 1, 4, 3, 2, 0 }));

            // #REMAP_FAN: =[<0 0> , <1 3> , <2 4> , <3 5>]
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 4, 0, 0, new float[] { 0, 1, 2, 3 }, new float[] { 0, 3, 4, 5 }));

            // #REMAP_SLAT: =[<0 0> , <1 10>]
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 2, 0, 0, new float[] { 0, 1 }, new float[] { 0, 10 }));
        }

        private void InitializeStateTexts()
        {
            mInternal.MultiStateValues.Clear();
            mInternal.BinaryStateValues.Clear();

            // State text indexes 0 and 1 are the stateIndex values passed when the multistate
            // objects are created.
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(0, 5, new string[] { "Heat", "Cool", "Fan", "Dry", "Auto" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(1, 4, new string[] { "Auto", "Low", "Med", "High" }));

            // Binary state indexes 0..4 are the stateIndex values used for on/off, swing, error,
            // lock and force.
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(0, "Off", "On"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(1, "Swing Off", "Swing On"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(2, "No Error", "Error"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(3, "Unlock", "Lock"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(4, "No force", "Force"));
        }
        #endregion

        /// <summary>
        /// Draws a border where the unit changes between two rows. Example: row 24 on unit 1
        /// following row 23 on unit 0 returns true. Out-of-range indexes throw, are logged and
        /// return false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // Index equal to Count is the end of the table, so no border is drawn there.
                if (objIndex == this.mExternal.MdObjects.Count)
                {
                    return false;
                }

                if (this.mExternal.MdObjects[objIndex].UnitIndex != this.mExternal.MdObjects[lastIndex].UnitIndex)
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
        /// BACnet visible columns are added from column 0; MD columns follow after the BACnet
        /// column count.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();

            int iniCol = 0;

            this.mInternal.GetVisibleColumns(visibleCols, iniCol);

            iniCol += this.mInternal.ColumnsCount;

            this.mExternal.GetVisibleColumns(visibleCols, iniCol);

            return visibleCols;
        }

        /// <summary>
        /// Adds the conversion column headers only when conversions are enabled; otherwise the list
        /// is empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> ddcConvCols = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
            {
                ddcConvCols.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return ddcConvCols;
        }

        /// <summary>
        /// Each block decides for its own columns, with MD indexes shifted. Columns past both
        /// blocks allow multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool enabled = true;

            if (columnIndex < mInternal.ColumnsCount)
            {
                enabled = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                enabled = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
            }

            return enabled;
        }

        /// <summary>
        /// The objectId is used as a position in MdObjects. The result is true when that object's
        /// device is enabled.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (this.mExternal.IsEnabledDevice(this.mExternal.MdObjects[objectId]))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the BACnet side checks the value. It takes the value before the column index and is
        /// always given false.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, false))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fixed rows for this project: users cannot add rows freely, and signals come only from
        /// lines and units.
        /// </summary>
        public override bool IsFixedRows()
        {
            return true;
        }

        #region External template
        /// <summary>
        /// Import is not offered for this project, and ConversionsEnabled returns false.
        /// </summary>
        public override bool ImportAvailable()
        {
            return false;
        }

        public override bool ConversionsEnabled()
        {
            return false;
        }
        #endregion

        #region Internal template
        public override Protocols.InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// The new IP and DHCP flag go to the BACnet BBMD settings, and the change is always
        /// reported as handled.
        /// </summary>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            this.mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// The BACnet tooltip uses the same allowed-values text as the object description, looked
        /// up by unit index and SignalSpecIndex.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            MdObject mdObject = this.mExternal.MdObjects[objIndex];
            return GetAllowedValues(mdObject.UnitIndex, mdObject.SignalSpecIndex, this.mExternal.TemperatureMode);
        }

        /// <summary>
        /// Global signals have no line or unit, so they use the unknown unit type. Lookup is by the
        /// MD SignalIndex, not SignalSpecIndex.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            MdObject mdObject = this.mExternal.MdObjects[objIndex];
            MdUnitType unitType = MdUnitType.V4_UNKNOWNIU;

            if (mdObject.LineIndex != -1 && mdObject.UnitIndex != -1)
            {
                unitType = this.mExternal.LinesList[mdObject.LineIndex].UnitsList[mdObject.UnitIndex].Type;
            }

            MdType mdUnitType = JalvirixMD.GetTypeByUnitType(unitType);
             
            return JalvirixMD.GetSignalAllowedValues(mdObject.SignalIndex, mdObject.UnitIndex, this.mExternal.TemperatureMode, mdUnitType);
        }

        private string GetAllowedValues(int iuIndex, int signalSpecIndex, MdTemperatureMode tempMode)
        {
            // Global signals fall through to an empty string for an unknown index or temperature
            // mode.
            if (iuIndex == -1)
            {
                // Example: global fan speed returns "1-Auto, 2-Low, 3-Med, 4-High", and a
                // Fahrenheit setpoint returns the Fahrenheit range.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_MD_GLOBAL_ONOFF:
                        return "0-Off, 1-On";

                    case SIG_BAC_MD_GLOBAL_MODE:
                        return "1-Heat, 2-Cool, 3-Fan, 4-Dry, 5-Auto";

                    case SIG_BAC_MD_GLOBAL_FANSPEED:
                        return "1-Auto, 2-Low, 3-Med, 4-High";

                    case SIG_BAC_MD_GLOBAL_VANEPOS:
                        return "0-Swing Off, 1-Swing On";

                    case SIG_BAC_MD_GLOBAL_OPMODE_FORCE:
                        return "0-No force, 1-Force";

                    case SIG_BAC_MD_GLOBAL_RC_LOCK:
                        return "0-Unlock, 1-Lock";

                    case SIG_BAC_MD_GLOBAL_SETPOINT:
                        switch (tempMode)
                        {
                            case MdTemperatureMode.CELSIUS:
                                return "17..30 ºC";

                            case MdTemperatureMode.FAHRENHEIT:
                                return "62..86 ºF";
                        }
                        break;
                }
            } 
            else if (iuIndex != -1)
            {
                // Read and write variants of a signal share one text. Example: room temperature in
                // Celsius returns its Celsius range, and every consumption signal shows "kWh" or
                // "Wh" according to the meter units.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_MD_ONOFF_S:
                        return "0-Off, 1-On";

                    case SIG_BAC_MD_ONOFF_C:
                        return "0-Off, 1-On";

                    case SIG_BAC_MD_MODE_S:
                        return "1-Heat, 2-Cool, 3-Fan, 4-Dry, 5-Auto";

                    case SIG_BAC_MD_MODE_C:
                        return "1-Heat, 2-Cool, 3-Fan, 4-Dry, 5-Auto";

                    case SIG_BAC_MD_SETPOINT_S:
                    case SIG_BAC_MD_SETPOINT_C:
                        switch (tempMode)
                        {
                            case MdTemperatureMode.CELSIUS:
                                return "17..30 ºC";

                            case MdTemperatureMode.FAHRENHEIT:
                                return "62..86 ºF";
                        }
                        break;

                    case SIG_BAC_MD_FANSPEED_S:
                        return "1-Auto, 2-Low, 3-Med, 4-High";

                    case SIG_BAC_MD_FANSPEED_C:
                        return "1-Auto, 2-Low, 3-Med, 4-High";

                    case SIG_BAC_MD_VANEPOS_S:
                        return "0-Swing Off, 1-Swing On";

                    case SIG_BAC_MD_VANEPOS_C:
                        return "0-Swing Off, 1-Swing On";

                    case SIG_BAC_MD_ROOMTEMP_S:
                        switch (tempMode)
                        {
                            case MdTemperatureMode.CELSIUS:
                                return "-35..92,5 ºC";

                            case MdTemperatureMode.FAHRENHEIT:
                                return "-31..198,5 ºF";
                        }
                        break;

                    case SIG_BAC_MD_UNIT_ERRORCODE_S:
                        return "0-No Error, X-Error(0..255)";

                    case SIG_BAC_MD_COMMERROR_S:
                        return "0-No Error, 1-Error";

                    case SIG_BAC_MD_RC_LOCK_S:
                        return "0-Unlock, 1-Lock";

                    case SIG_BAC_MD_RC_LOCK_C:
                        return "0-Unlock, 1-Lock";

                    case SIG_BAC_MD_OPMODE_FORCE_S:
                        return "0-Not force, 1-Force";

                    case SIG_BAC_MD_OPMODE_FORCE_C:
                        return "0-Not force, 1-Force";

                    case SIG_BAC_MD_CONS_YESTERDAY:
                    case SIG_BAC_MD_CONS_TODAY:
                    case SIG_BAC_MD_CONS_TOTAL:
                    case SIG_BAC_MD_CONS_YESTERDAY_HEAT:
                    case SIG_BAC_MD_CONS_TODAY_HEAT:
                    case SIG_BAC_MD_CONS_TOTAL_HEAT:
                    case SIG_BAC_MD_CONS_YESTERDAY_COOL:
                    case SIG_BAC_MD_CONS_TODAY_COOL:
                    case SIG_BAC_MD_CONS_TOTAL_COOL:
                        if (this.mExternal.ConsumptionFunc.Units == MeterUnits.KWH)
                        {
                            return "kWh";
                        }
                        else
                        {
                            return "Wh";
                        }
                }
            }

            return "";
        }
        #endregion

        /// <summary>
        /// The gateway image is always shown; GetImagePath returns null.
        /// </summary>
        public override bool HasGatewayImage {
            get {
                return true;
            } 
        }

        /// <summary>
        /// The model selector is shown only when the flag is not set.
        /// </summary>
        public override bool HasModelSelector {
            get {
                return !this._isCarrier;
            }
        }

        public override bool HasGatewayInformation {
            get {
                return true;
            } 
        }

        public override bool HasSupportedLicenses {
            get {
                return true;
            } 
        }

        public override bool HasSupportedOrderCodes {
            get {
                return true;
            } 
        }

        public override string GetImagePath {
            get {
                return null;
            } 
        }

        /// <summary>
        /// A single fixed information line is returned, whatever the flag.
        /// </summary>
        public override string[] GetInformationGateway {
            get {
                return new string[] { "*Some extra features are only available for S700 products" };
            } 
        }

        /// <summary>
        /// The licence list comes from the MD side for the same platform that the Platform property
        /// returns.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false) {
            return this.mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        /// <summary>
        /// The flag selects a single order code; without it, six codes are returned.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false) {
            if (this._isCarrier)
            {
                return new string[] { "IN770CARXXSO038" };
            }
            else
            {
                return new string[] {
                    "IN770AIRXXSO000",
                    "IN770AIR00SO000",
                    "IN770AIR00MO000",

                    "IN770MIDXXSO000",
                    "IN770MID00SO000",
                    "IN770MID00MO000",
                };
            }
        }

        /// <summary>
        /// With the flag, returns true and gives the image slug suffix. Otherwise returns false
        /// with an empty suffix.
        /// </summary>
        public override bool NeedInfoAboutImageSlug(out string slugInfo) {
            slugInfo = "";

            if (this._isCarrier)
            {
                slugInfo = "-car";
                return true;
            }

            return false;
        }
    }
}
