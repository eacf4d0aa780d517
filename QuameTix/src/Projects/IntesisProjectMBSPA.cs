/*
 * Builds and maintains a gateway project's signal table. Each Modbus slave register is held in
 * mInternal.MbsObjects and matched by index to a PA object in mExternal.PaObjects, so list index,
 * ConfigID and grid row all refer to one signal. Signals come in three groups: global commands,
 * per outdoor unit (OU) and per indoor unit (IU). They are created from fixed tables whenever
 * lines, units, occupancy, consumption or the temperature sensor change, and each time both lists
 * are re-sorted by ConfigID. Register addresses are either computed from line, unit and signal
 * number or taken from user edits kept in AddressesStorer. Before the XBL nodes are built,
 * PreXBLActions filters the enabled objects, sorts them by register address and links each Modbus
 * object to its PA twin.
 */
namespace QuameTix.Projects {
    using Common;
    using System;
    using Protocols;
    using Resources = QuameTix.Properties.Resources;
    using System.Linq;
    using System.Xml;
    using Common_classes.Models.Consumption;
    using Internal = Protocols.MB.Internal;
    using System.Windows.Forms;
    using External = Protocols.MB.External;
	using MBS_Resources = QuameTix.Projects.Internal_MBS.Resources;
    using System.Collections.Generic;
    using Enums;
    using Common_classes.Functionallity.Specific;
    using SelroTor;
    using System.Drawing;
    using Forms;
    using JalvirixUtils;
    using MetroFramework;
    
    public class IntesisProjectMBSPA : IntesisProject
    {
        //Protocol Manipulation
        // SIGNALS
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

        /// <summary>
        /// Outdoor-unit signal numbers. Each one is also the register offset inside its OU block.
        /// An OU serving a PAC-type unit gets only the first five, up to COMPRESS1; other OUs get
        /// all seven. This is why CreateOUSignals reserves either 5 or 7 config slots.
        /// </summary>
        private const int SIG_MBS_PA_OU_COMMERROR_S = 0;
        private const int SIG_MBS_PA_OU_DEMANDLIMIT = 1;
        private const int SIG_MBS_PA_OU_HIGHPRESSURE_S = 2;
        private const int SIG_MBS_PA_OU_LOWPRESSURE_S = 3;
        private const int SIG_MBS_PA_OU_COMPRESS1 = 4;
        private const int SIG_MBS_PA_OU_COMPRESS2 = 5;
        private const int SIG_MBS_PA_OU_COMPRESS3 = 6;

        /// <summary>
        /// Indoor-unit signal numbers. From 0 to 27 the number equals the register offset inside
        /// the unit's 100-register block. The later numbers diverge: MBS_TEMP_AMB (31) and
        /// REAL_TEMP_SP (32) use offsets 28 and 29, and the three consumption signals (28..30) use
        /// offsets 30..32.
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
        private const int SIG_MBS_PA_IU_CONSUMP_YESTERDAY_S = 28;
        private const int SIG_MBS_PA_IU_CONSUMP_TODAY_S = 29;
        private const int SIG_MBS_PA_IU_CONSUMP_TOTAL_S = 30;
        private const int SIG_MBS_PA_IU_MBS_TEMP_AMB = 31;
        private const int SIG_MBS_PA_IU_REAL_TEMP_SP = 32;

        

        /// <summary>
        /// MB objects
        /// </summary>
        private External.ExternalMbm mExtraMBM;

        // External protocol variables
        /// <summary>
        /// Instance of internal protocol MBS.
        /// </summary>
        public Internal.InternalMbs mInternal { get; set; }

        /// <summary>
        /// Instance of extarnal protocol PA.
        /// </summary>
        public QuameTix.Protocols.PA.ExternalPA mExternal { get; set; }

        /// <summary>
        /// Raised with an empty string as sender whenever the whole signal grid must be rebuilt,
        /// for example after signals are recreated or the address mode changes. Changes to a single
        /// cell go through UpdateThisSignalGridView instead.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        public override event EventHandler UpdateThisSignalGridView;

        /// <summary>
        /// Raised after project data changes so that the host marks the project as modified. The
        /// handlers in this class raise it after they have finished changing lines, units or
        /// signals.
        /// </summary>
        public override event EventHandler UpdateNeedSave;

        public override event EventHandler AutoEnumColMainHandler;

        public override event EventHandler StopUpdateSignalsGridView;

        /// <summary>
        /// Raised with the address column index as sender and the new column name in the event
        /// arguments, when the Modbus register base changes.
        /// </summary>
        public override event EventHandler UpdateColumnNameGridView;


        public override AppId ApplicationID
        {
            get { return AppId.PA_AC_MBS; }
        }
        /// <summary>
		/// Constructor. Creates the objects with default parameters.
		/// </summary>
		public IntesisProjectMBSPA(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The store of user addresses starts empty. CreatePAMBSObject and GetAddressFromSignal
            // consult it for every new signal, so signals created before any user edit get
            // computed addresses and the default enabled state from the store.
            AddressesStorer = new StoredHvacAddresses();
            //Initialize Internal Info
            mInternal = new Internal.InternalMbs(false, initializeForm);
            // The Modbus side's full-refresh, single-cell and auto-enumeration events are
            // forwarded to this project's own events by the private handlers below. The PA side's
            // events are attached later, through its form in LoadExternalForm.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            //Initialize External Info
            mExternal = new QuameTix.Protocols.PA.ExternalPA(initializeForm);

            //Initialize MBM
            mExtraMBM = new External.ExternalMbm(_internal, initializeForm);

            OemCodes.Add(0);
        }

        public override bool HasS700ProjectAvailable
        {
            get { return true; }
        }

        public override bool NeedLicenseInfo()
        {
            // Licence details are requested only at the two-line level. UpdateProjectLicense sets
            // that level for licence 128, for -1, or for a licence string that is not a number.
            return mExternal.MaxLines == 2;
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Parses MBS node from project XML
        /// </summary>
        /// <param name="node">Node "MBS".</param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Parses PA node from project XML
        /// </summary>
        /// <param name="node">Node "PA".</param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node, false);
        }


        /// <summary>
        /// Returns XmlElement of the internal protocol.
        /// </summary>
        /// <param name="node">XML node to filled with the project information.</param>
        /// <param name="xDoc">Document where the node lives (necessary for create a new node).</param>
        /// <returns>XmlElement with the information of the internal protocol.</returns>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Returns XmlElement of the external protocol.
        /// </summary>
        /// <param name="node">XML node to filled with the project information.</param>
        /// <param name="xDoc">Document where the node lives (necessary for create a new node).</param>
        /// <returns>XmlElement with the information of the external protocol.</returns>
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

        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError, -1);
        }

        /// <summary>
        /// This method is called before get the XBL fields of creation.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            // Rebuilds mInternal.EnabledMbsObjects and mExternal.EnabledPAObjects from the full
            // lists before the XBL nodes are generated. The link table is emptied and the extra
            // protocol reset to NONE on every run, so a project with consumption turned off does
            // not keep an MBM setup from an earlier run. With consumption on, all of the work is
            // handed to PreXBLActionsWithExtra.
            messageError = "";    
            try
            {
                ProjectLinkTable.ClearTable();
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;

                if (mExternal.ConsumptionFunction.Enabled) return PreXBLActionsWithExtra(out messageError);
                
                mInternal.EnabledMbsObjects = new List<Protocols.MB.MbsObject>();
                mExternal.EnabledPAObjects = new List<Protocols.PA.PAObject>();

                // Only pairs whose Modbus object is enabled and whose PA device is enabled are
                // copied. The two full lists are indexed in parallel, so MbsObjects[i] and
                // PaObjects[i] must describe the same signal. Each copied Modbus object
                // temporarily stores in ExternalID the position its PA twin gets in
                // EnabledPAObjects; for example, the third enabled pair gets 2.
                for (var i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                    {
                        var enabledObject = new Protocols.MB.MbsObject(mInternal.MbsObjects[i])
                        {
                            ExternalID = (short)mInternal.EnabledMbsObjects.Count
                        };
                        mInternal.EnabledMbsObjects.Add(enabledObject);
                        mExternal.EnabledPAObjects.Add(new Protocols.PA.PAObject(mExternal.PaObjects[i]));
                    }
                }
                // LINQ OrderBy is stable, so sorting by Bit and then by Address leaves the list
                // ordered by Address, with Bit breaking ties. For example, (5,1), (5,0), (3,0)
                // ends as (3,0), (5,0), (5,1). EnabledPAObjects keeps its original order.
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();  
                // After sorting, each PA object learns its Modbus twin's new position. The Modbus
                // object's ExternalID still points into EnabledPAObjects, and that PA object's
                // ExternalID is set to the sorted index i. For example, a Modbus object added
                // second (ExternalID 1) that sorts to position 0 sets
                // EnabledPAObjects[1].ExternalID to 0.
                for (var i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    var auxExternalId = mInternal.EnabledMbsObjects[i].ExternalID;
                    if (auxExternalId != -1)
                    {
                        var enabledObject = mExternal.EnabledPAObjects[auxExternalId];
                        enabledObject.ExternalID = (short)i;
                        mExternal.EnabledPAObjects[auxExternalId] = enabledObject;
                    }
                }

                // The conversions table is built once the links are set and before the units array
                // is mounted. Any exception inside it is only logged, so PreXBLActions carries on
                // regardless.
                CreateConversionsTable();

                // Mount unitsList array
                mExternal.MountUnitsArray();

                // Second pass. Each Modbus object's ExternalID is still the index of its PA twin;
                // it is used to fetch that PA object and is then replaced by the PA external id
                // built from the line and the relative unit or OU index. The object is copied
                // before the change and written back into the list.
                for (int enIndex = 0; enIndex < mInternal.EnabledMbsObjects.Count; enIndex++)
                {
                    Protocols.MB.MbsObject enabledMBS = new Protocols.MB.MbsObject(mInternal.EnabledMbsObjects[enIndex]);
                    Protocols.PA.PAObject enabledPA = mExternal.EnabledPAObjects[enabledMBS.ExternalID];

                    int unitIndex = -1;
                    int ouIndex = -1;
                    int iLine = enabledPA.LineIndex;

                    // A PA object belongs to an indoor unit when UnitID is set, and otherwise to
                    // an outdoor unit when OuID is set. Global signals keep both relative indexes
                    // at -1. The relative index is computed against the line's list of enabled
                    // units or enabled OUs.
                    if (enabledPA.UnitID != -1)
                    {
                        unitIndex = Protocols.PA.JalvirixPA.GetRelativeIUIndex(enabledPA, mExternal.LinesList[iLine].EnabledUnitList);
                    }
                    else if (enabledPA.OuID != -1)
                    {
                        ouIndex = Protocols.PA.JalvirixPA.GetRelativeOUIndex(enabledPA, mExternal.LinesList[iLine].EnabledOuUnits);
                    }

                    // The last argument is true here and false in PreXBLActionsWithExtra, which is
                    // the only difference between the two ways the id is built.
                    enabledMBS.ExternalID = Protocols.PA.JalvirixPA.ConstructPAExternalID(enabledPA, unitIndex, ouIndex, true);
                    mInternal.EnabledMbsObjects[enIndex] = enabledMBS;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        private bool PreXBLActionsWithExtra(out string messageError)
        {
            messageError = "";
            try
            {

                #region Config

                // Marks the project as carrying an extra Modbus master protocol. mExtraMBM is
                // re-created below for it, replacing the instance made in the constructor each
                // time this runs.
                this.ExternalExtraProtocol = ExternalExtra_Protocol.MBM;

                mInternal.EnabledMbsObjects = new List<Protocols.MB.MbsObject>();
                mExternal.EnabledPAObjects = new List<Protocols.PA.PAObject>();

                ProjectLinkTable.ClearTable();
                mExtraMBM = new External.ExternalMbm(Internal_Protocol.MBS, false);
                mExtraMBM.EnabledMbmObjects = new List<Protocols.MB.MbmObject>();

                // A meter is enabled exactly when at least one consumption assignment refers to
                // its position in the Meters list. For example, assignments with MeterIndex 0 and
                // 2 over three meters enable meters 0 and 2 and disable meter 1.
                var meterIdx = 0;
                foreach (var meter in mExternal.ConsumptionFunction.Meters)
                {
                    if (mExternal.ConsumptionFunction.Assignments.Any(x => x.MeterIndex == meterIdx))
                    {
                        meter.Enabled = true;
                    }
                    else meter.Enabled = false;
                    meterIdx++;
                }

                // The same enabled filter, address sort and twin linking as PreXBLActions follow.
                // The only difference is that the PA object's ExternalID is written directly in
                // the list.
                for (var i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                    {
                        mInternal.EnabledMbsObjects.Add(new Protocols.MB.MbsObject(mInternal.MbsObjects[i])
                        {
                            ExternalID = (short)mInternal.EnabledMbsObjects.Count
                        });
                        mExternal.EnabledPAObjects.Add(new Protocols.PA.PAObject(mExternal.PaObjects[i]));
                    }
                }

                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();
                for (var i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    var auxExternalId = mInternal.EnabledMbsObjects[i].ExternalID;
                    if (auxExternalId != -1)
                    {
                        mExternal.EnabledPAObjects[auxExternalId].ExternalID = (short)i;
                    }
                }

                CreateConversionsTable();

                // Mount unitsList array
                mExternal.MountUnitsArray();

                for (int enIndex = 0; enIndex < mInternal.EnabledMbsObjects.Count; enIndex++)
                {
                    Protocols.MB.MbsObject enabledMBS = new Protocols.MB.MbsObject(mInternal.EnabledMbsObjects[enIndex]);
                    Protocols.PA.PAObject enabledPA = mExternal.EnabledPAObjects[enabledMBS.ExternalID];

                    int unitIndex = -1;
                    int ouIndex = -1;
                    int iLine = enabledPA.LineIndex;

                    if (enabledPA.UnitID != -1)
                    {
                        unitIndex = Protocols.PA.JalvirixPA.GetRelativeIUIndex(enabledPA, mExternal.LinesList[iLine].EnabledUnitList);
                    }
                    else if (enabledPA.OuID != -1)
                    {
                        ouIndex = Protocols.PA.JalvirixPA.GetRelativeOUIndex(enabledPA, mExternal.LinesList[iLine].EnabledOuUnits);
                    }

                    enabledMBS.ExternalID = Protocols.PA.JalvirixPA.ConstructPAExternalID(enabledPA, unitIndex, ouIndex, false);
                    mInternal.EnabledMbsObjects[enIndex] = enabledMBS;
                }

                // Once all ids are final, the PA side fills the link table and sets up the extra
                // Modbus master. mExtraMBM is passed by ref so that the call can replace it.
                ProjectLinkTable = mExternal.InitializeExtraMBMStructure(ProjectLinkTable, ref mExtraMBM);

                #endregion
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        private void CreateConversionsTable()
        {
            try
            {
                // A new ActiveConversions list is filled first by the Modbus side and then by the
                // PA side, from the shared filters and operations. ActiveMappings is set to the
                // remapping list that InitializeConversions fills. Exceptions are logged and not
                // rethrown, so the caller continues without an error.
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// This method is called after get the XBL fields of creation.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// Calls the internal and external object check methods.
        /// </summary>
        /// <param name="messageError">Error reason if false is returned.</param>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The && short-circuits, so the PA check runs only if the Modbus check passes.
            // messageError then holds the text from whichever check ran last.
            if (this.mInternal.CheckObjectsAfterXblActions(out messageError)
                && this.mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Update the parameters of the projetc with the XBL-extracted information.
        /// </summary>
        /// <param name="xblInfo">Data extracted from the XBL.</param>
        /// <returns>True if it has been completed. False in other case.</returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// Method that updates the project license.
        /// </summary>
        /// <param name="appLicense">Application license which specifies the project license.</param>
        public override void UpdateProjectLicense(string appLicense)
        {
            int licenseMax;
            // The licence string is a maximum unit count. 128 or -1 gives two lines of 64 units;
            // 64 gives one line of 64; 16 and any other number give one line of 16. A string that
            // is not a number is treated like 128.
            if (int.TryParse(appLicense, out licenseMax))
            {
                switch (licenseMax)
                {
                    case -1:
                    case 128:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxLines = 2;
                            mExternal.MaxUnits = 64;
                            break;
                        }
                    case 16:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxLines = 1;
                            mExternal.MaxUnits = 16;
                            break;
                        }
                    case 64:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxLines = 1;
                            mExternal.MaxUnits = 64;
                            break;
                        }

                    default:
                        {
                            mInternal.MaxObjects = 10000;
                            mExternal.MaxObjects = 10000;
                            mExternal.MaxLines = 1;
                            mExternal.MaxUnits = 16;
                            break;
                        }
                }
            }
            else
            {
                mInternal.MaxObjects = 10000;
                mExternal.MaxObjects = 10000;
                mExternal.MaxLines = 2;
                mExternal.MaxUnits = 64;
            }

            // The 10000 object limits set above are replaced here by 50 objects per line-and-unit
            // slot. That gives 50 × 2 × 64 = 6400 for licence 128, 3200 for licence 64 and 800 for
            // licence 16. Only a MaxUnits of -1 would produce the unlimited value -1.
            if (mExternal.MaxUnits != -1)
            {
                mInternal.MaxObjects = 50 * (mExternal.MaxLines * mExternal.MaxUnits);
            }
            else
            {
                mInternal.MaxObjects = -1;
            }
        }

        /// <summary>
        /// Returns the highest available license.
        /// </summary>
        /// <returns>Highest available license.</returns>
        public override int GetMaxLicense()
        {
            return 128;
        }
        /// <summary>
        /// Gets the number of current active signals on the project.
        /// </summary>
        /// <returns>The number of current active signals on the project.</returns>
        public override int GetActiveSignals()
        {
            // Counts with the same filter PreXBLActions uses (Modbus object enabled and PA device
            // enabled), so the result equals the number of pairs PreXBLActions copies.
            int numSignals = 0;
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                {
                    numSignals += 1;
                }
            }
            return numSignals;
        }
        /// <summary>
        /// Gets the maximim signals allowed for the project.
        /// </summary>
        /// <returns>The maxiumum number of signals allowed.</returns>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Returns the description of the license gateway and the number of lines and devices
        /// specified by the license parameter.
        /// </summary>
        /// <param name="appLicense">Application license.</param>
        /// <returns>String containing the amounts of lines and devices.</returns>
        internal static string GetLicenseComment(string appLicense)
        {
            // Only 16, 64 and 128 get a description. The value -1, which UpdateProjectLicense
            // treats like 128, returns "-", as does any other number or non-numeric string.
            int license;
            if (int.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    case 16:
                        {
                            return "Line 1: 16 Units";
                        }
                    case 64:
                        {
                            return "Line 1: 64 Units";
                        }
                    case 128:
                        {
                            return "Line 1/2: 64 Units";
                        }
                    default:
                        {
                            return "-";
                        }
                }
            }
            else
            {
                return "-";
            }
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            // Forwards to the full-refresh event with an empty sender. The Modbus side's refresh
            // event calls this, and so does UpdateSignalsWithReadMode, with a null sender that is
            // not read.
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender carries the cell change (row, column and new value) and is passed on as
            // the event sender. A sender of any other type makes the cast throw.
            CellModificationModel CellModification = (CellModificationModel)sender;
            UpdateThisSignalGridView(CellModification, e);
        }
        private void UpdateTempSensor(object sender, EventArgs e)
        {
            // The sensor setting changes the per-unit signal set: it adds two signals and flips a
            // flag on the setpoint's PA object. The whole table is therefore rebuilt, keeping each
            // signal's enabled flag.
            mInternal.TempSensorConfig = (TempSensor)sender;
            InitializeAndRestore();
            UpdateNeedSave("", e);
        }

	    private void InitializeAndRestore()
	    {
		    // Both lists are snapshotted first, because InitializeSignals deletes and recreates
		    // the global and per-line signals. RestoreUserConfig then matches old and new PA
		    // objects by line, unit, OU and signal numbers to carry the enabled flags across.
		    var mbsObjectsOld = mInternal.MbsObjects.ToList();
		    var paObjectsOld = mExternal.PaObjects.ToList();

		    InitializeSignals(mExternal.LinesList, new EventArgs());

		    RestoreUserConfig(mbsObjectsOld, paObjectsOld);
	    }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// <para>This function check a row</para>
        /// </summary>
        /// <param name="dataGridViewRow">Row with all the values.</param>
        /// <returns>Returns the same row with enable/read only values changed</returns>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Description, length, format, bit, read/write and string length are locked for these
            // generated signals. The address can be edited only when the mode is not FIXED,
            // because FIXED addresses come from GetAddressFromSignal.
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;

            if (mInternal.AddressMode == Protocols.MB.MbsAddressMode.FIXED)
            {
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = false;
            }

            // PA columns follow the Modbus columns in the grid, so their indexes are offset by
            // mInternal.ColumnsCount. All PA columns that place the signal (index, unit, IU, OU,
            // line) are locked.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Generates a list of DataGridView rows containing the current project information.
        /// </summary>
        /// <param name="rows">Output variable to set the value of the list of generated rows.</param>
        /// <returns>Returns true if the list of rows has been properly generated, returns false otherwise.</returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> rowsList = new List<DataGridViewRow>();
            try
            {
                // Builds one row per Modbus object in list order, so row i shows MbsObjects[i] and
                // PaObjects[i]. Modbus cells come first, then PA cells, then the two conversion
                // cells when ConversionsEnabled is true.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    var row = new DataGridViewRow();

                    // Fill the internal protocol columns
                    mInternal.PopulateRow(ref row, i);

                    // Fill the external protocol columns
                    mExternal.PopulateRow(ref row, i);

                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }

                    Color colFore = GetRowForeColor(i);

                    // Back colour depends on the kind of signal. Global signals, created with
                    // isGeneral, get the general colour. OU signals, created virtual, get the
                    // virtual colour. Other rows get the default colour only when the second
                    // cell's value converts to true, and otherwise keep their style. Text is
                    // greyed when the PA device is disabled.
                    foreach (DataGridViewCell dataGridViewCell in row.Cells)
                    {
                        if (mInternal.MbsObjects[i].IsGeneral)
                        {
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.MbsObjects[i].IsVirtual)
                        {
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }

                        dataGridViewCell.Style.ForeColor = colFore;
                    }
                    // The row is stored before its visibility and read-only flags are applied.
                    // Both steps change the same row object, so the stored row carries them.
                    rowsList.Add(row);
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = rowsList;
            errorMessage = "";
            return true;
        }

        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell TextButton;
            // Adds two cells to the row: a text cell with the conversion description and, to its
            // right, a button cell showing the enabled text or "-". The click handler depends on
            // this order, because it writes into the cell one column left of the clicked button.
            var structureCell = new DataGridViewTextBoxCell();
            structureCell.Value = "";
            TextButton = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (o, e) =>
                {
                    // The button's control is cast two parents up to reach the grid, and the first
                    // selected cell is treated as the clicked one. The object index is the first
                    // cell's 1-based number minus one, so row number 5 maps to object 4.
                    var control = (Control) o;

                    var gridView = (DataGridView) control.Parent.Parent;
                    var selectedCell = gridView.SelectedCells[0];

                    int rowIndex = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;
                    var cellToEdit = gridView.Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex - 1];

                    ConversionObject internalObject = new ConversionObject(mInternal.MbsObjects[rowIndex]);
                    ConversionObject externalObject = new ConversionObject(mExternal.PaObjects[rowIndex]);

                    using (frmSelectConversion frmSelectConversion = new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.MBS, External_Protocol.PA))
                    {
                        frmSelectConversion.StartPosition = FormStartPosition.CenterParent;
                        frmSelectConversion.ShowDialog();
                        // Only when the dialog reports saved results are the conversions copied
                        // onto both objects, the cells updated and need-save raised. Handled is
                        // set in every case, including cancel.
                        if (frmSelectConversion.SaveResults)
                        {
                            mInternal.MbsObjects[rowIndex] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[rowIndex],
                                frmSelectConversion.InternalObject);
                            mExternal.PaObjects[rowIndex] = JalvirixConversion.ReplaceConversions(mExternal.PaObjects[rowIndex],
                                frmSelectConversion.ExternalObject);

                            if (frmSelectConversion.InternalObject.FilterIDs.Count != 0
                                || frmSelectConversion.InternalObject.OperationIDs.Count != 0
                                || frmSelectConversion.ExternalObject.FilterIDs.Count != 0
                                || frmSelectConversion.ExternalObject.OperationIDs.Count != 0)
                            {
                                cellToEdit.Value = JalvirixConversion.CreateStringFromConversions(frmSelectConversion.InternalObject.FilterIDs, frmSelectConversion.InternalObject.OperationIDs,
                                    frmSelectConversion.ExternalObject.FilterIDs, frmSelectConversion.ExternalObject.OperationIDs, -1);
                                e.Text = QuameTix.Properties.Resources.text_enabled;
                            }
                            else
                            {
                                cellToEdit.Value = "";
                                e.Text = "-";
                            }
                            UpdateNeedSave("", e);
                        }
                    }
                    e.Handled = true;
                }
            };
            // Initial values follow the same rule as the click handler. Any filter or operation on
            // either side shows the description and the enabled text; none shows an empty
            // description and "-".
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0
                || mInternal.MbsObjects[i].OperationIDs.Count != 0
                || mExternal.PaObjects[i].FilterIDs.Count != 0
                || mExternal.PaObjects[i].OperationIDs.Count != 0)
            {
                structureCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs,
                    mExternal.PaObjects[i].FilterIDs, mExternal.PaObjects[i].OperationIDs, -1);
                TextButton.Value = QuameTix.Properties.Resources.text_enabled;
            }
            else
            {
                TextButton.Value = "-";
            }
            row.Cells.Add(structureCell);
            row.Cells.Add(TextButton);

            // Virtual rows, which include every OU signal, cannot open the conversion dialog.
            if (mInternal.MbsObjects[i].IsVirtual)
            {
                TextButton.ReadOnly = true;
            }
        }

        /// <summary>
        /// Updates the object fields from a datagridview row.
        /// </summary>
        /// <param name="row">Tested row.</param>
        /// <param name="rowIndex">Index of the selected row.</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Splits the edited grid row back into its two halves. The first
            // GetInternalCols().Count cells go to the Modbus side and the next
            // GetExternalCols().Count cells to the PA side. Each cell is cloned into a new row and
            // its value set explicitly, so the original row is left untouched.
            var row = new DataGridViewRow();
            // configId is the 1-based number in the first cell minus one, which is both the
            // object's list index and its ConfigID.
            var configId = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            // Fill the internal protocol columns
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                var newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCell.Value = oldDataRow.Cells[i].Value;
                row.Cells.Add(newCell);
            }
            mInternal.SaveThisRow(row, configId);
            row = new DataGridViewRow();

            // Fill the external protocol columns
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                var newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCell.Value = oldDataRow.Cells[i].Value;
                row.Cells.Add(newCell);
            }
            mExternal.SaveThisRow(row, configId);
            // After saving, the address and enabled flag are recorded so that a later rebuild of
            // the signals can bring them back. Rebuilds follow changes to occupancy, consumption,
            // the sensor or the lines.
            StoreUserAddress(configId);
        }

        private void StoreUserAddress(int idxConfig)
        {
            // The key is the PA signal number plus unit, OU and line index. GetAddressFromSignal
            // and CreatePAMBSObject look up the same four values, so a stored address survives
            // deletion and re-creation of the signal. The last flag records whether the mode was
            // CUSTOM when the address was stored.
            var newCharacter = new HvacCharacter
            {
                Signal = mExternal.PaObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.PaObjects[idxConfig].UnitID,
                OuIndex = mExternal.PaObjects[idxConfig].OuID,
                PortIndex = mExternal.PaObjects[idxConfig].LineIndex
            };

            AddressesStorer.AddItem(newCharacter, mInternal.MbsObjects[idxConfig].Address.ToString(), mInternal.MbsObjects[idxConfig].IsEnabled,
                mInternal.AddressMode == Protocols.MB.MbsAddressMode.CUSTOM);
        }

        /// <summary>
        /// Deletes an object from the protocol sections.
        /// </summary>
        /// <param name="index">Index of the object to be deleted.</param>
        public override void DeleteObject(int index)
        {
            // Removes the same index from both parallel lists, then renumbers config ids on both
            // sides. Callers that delete several objects pass ConfigIDs in descending order, so
            // each remaining target's ConfigID still equals its list index when it is removed.
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.PaObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Says if the row is removable or not.
        /// </summary>
        /// <param name="index">Index of the object to be deleted.</param>
        /// <returns>True if the row can be deleted, false if is not removable.</returns>
        public override bool IsRemovableRow(int index)
        {
            // Every signal created in this class is marked fixed, so rows built here are never
            // removable.
            if (mInternal.MbsObjects[index].IsFixed)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Says if the row is virtual or not.
        /// </summary>
        /// <param name="index">Index of the object to be deleted.</param>
        /// <returns>True if the row is virtual, false if is not.</returns>
        public override bool IsVirtualRow(int index)
        {
            // OU and global signals are created virtual; IU signals are not.
            if (mInternal.MbsObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            // Only the global signals are created with isGeneral set.
            if (mInternal.MbsObjects[index].IsGeneral)
            {
                return true;
            }
            return false;
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // The result depends only on the PA device's enabled state, not on the Modbus object's
            // own enabled flag.
            if (!mExternal.IsEnabledDevice(mExternal.PaObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        /// <summary>
        /// Checks the project.
        /// </summary>
        /// <param name="firstError">Returns the number of row with the first error.</param>
        /// <param name="isDHCP">Inidicates if the ethernet protocol info (if any) is DHCP.</param>
        /// <returns>Returns a string with a message indicating what is wrong with the project. 0 if the
        /// project is corrected.</returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // Checks run in a fixed order and stop at the first failure: at least one enabled
            // object, Modbus parameters, PA parameters, licence limits, then the object checks.
            // Only the object check uses firstError; any value other than -1 left there counts as
            // a signal error.
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!mInternal.CheckMBSParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Internal.Resources.error_params;
                return false;
            }

            if (!mExternal.CheckPAParams(out errorMessage))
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

        private string CheckObjects(ref int firstError)
        {
            // Only enabled Modbus objects are checked. "0" means all passed; anything else is the
            // error text, returned as CheckProjectObjects produced it.
            var checkObjs = mInternal.MbsObjects.Where(x => x.IsEnabled).ToList();
            var error = mInternal.CheckProjectObjects(checkObjs, ref firstError);

            if (error != "0") return error;

            return "0";
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public bool CheckLicense(out string errorMessage)
        {
            // Both sides' licence checks read the Enabled lists, so the lists are built here with
            // PreXBLActions' filter but without sorting or linking. They are cleared again only
            // when both checks pass; after a failure they keep the filtered objects until the next
            // rebuild.
            mInternal.EnabledMbsObjects = new List<Protocols.MB.MbsObject>();
            mExternal.EnabledPAObjects = new List<Protocols.PA.PAObject>();
            for (var i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                {
                    mInternal.EnabledMbsObjects.Add(new Protocols.MB.MbsObject(mInternal.MbsObjects[i])
                    {
                        ExternalID = (short)mInternal.EnabledMbsObjects.Count
                    });
                    mExternal.EnabledPAObjects.Add(new Protocols.PA.PAObject(mExternal.PaObjects[i]));
                }
            }
            if(!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if(!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledPAObjects.Clear();
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Gets the controls and their handlers.
        /// </summary>
        /// <param name="stuControl">Object containing the controls and their handlers.</param>
        /// <returns>The object containing the controls and the methos to call on UI thread.</returns>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // The auto-name and instance controls are hidden; only register auto-enumeration is
            // attached to this project.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            // The sender holds the start value and increment, and the first event argument holds
            // the selected cells. If the Modbus side reports changes, each selected row's new
            // address is stored so it survives rebuilds, using the first cell's 1-based number
            // minus one as the object index. With no changes, need-save is not raised.
            AutoEnumStruct aux = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedRows = (DataGridViewSelectedCellCollection)e.Args[0];

            bool changes = mInternal.AutoEnumRegisters(aux.StartIndex, aux.Increment, selectedRows, 0);
            if (!changes)
            {
                return;
            }
            foreach (DataGridViewCell selectedRow in selectedRows)
            {
                StoreUserAddress(Convert.ToInt32(selectedRow.OwningRow.Cells[0].Value) - 1);
            }
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Modifies a moving row.
        /// </summary>
        /// <param name="dataGridViewRow">Current row .</param>
        /// <param name="prevRow">Destination row.</param>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps the 1-based object numbers of two rows being moved. Each row holds the number
            // twice, in its first Modbus cell and in the first PA cell at index ColumnsCount, so
            // both copies are swapped; for example, rows 3 and 4 become 4 and 3.
            var tempRow = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = tempRow.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = tempRow.ToString();
        }

        /// <summary>
        /// Loads the internal form.
        /// </summary>
        public override Form LoadInternalForm()
        {
            // The Modbus form is shared with other projects, so most of its settings are locked
            // here. Only the address mode and the temperature sensor stay available, and their
            // changes are routed to the handlers that rebuild or re-address the signals.
            Internal.frmInternalMBS form = (Internal.frmInternalMBS)GetInternalForm();
            form.UpdateInfo += UpdateInfoInternal;
            form.AddressModeChanged += AddressModeChanged;
            form.UpdateTempSensor += UpdateTempSensor;
            form.SetByteOrderEnabled(false);
            form.SetUpdateModeEnabled(false);
            form.SetAddressModeEnabled(true, false);
            form.SetRegisterBaseEnabled(false);
            form.SetSlaveAddressModeEnabled(false);
            form.SetTemperatureSensorEnabled(true);

            // The register base is forced to 0 and the sensor option turned on whenever this form
            // loads, which matches the register-base control being locked above.
            mInternal.RegisterBase = Protocols.MB.ModbusBase.BASE_0;
            mInternal.TempSensorEnabled = true;

            return form;
        }

        /// <summary>
        /// Loads the external form.
        /// </summary>
        public override Form LoadExternalForm()
        {
            // Attaches the PA form's events to the handlers that keep the signal table in step
            // with lines, units, occupancy and consumption. TopLevel false and DockStyle.Fill let
            // the form be embedded as a child control that fills its container.
            var form = (QuameTix.Protocols.PA.frmExternalPA)GetExternalForm();
            form.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            form.UpdateOccupancyConfig += UpdateOccupancyConfig;
            form.UpdateConsumptionFunction += UpdateConsumptionFunction;
            form.ModifyLineNoUpdate += ModifyLineNoUpdate;
            form.AddRemoveUnit += AddRemoveUnit;
            form.ModifyUnit += ModifyUnit;
            form.InitializePALine += InitializePALine;
            form.UpdateTemperatureMode += UpdateTemperatureMode;
            form.StopUpdate += StopUpdate;
            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;

            // Consumption settings are offered on the PA form; switching consumption on or off
            // later adds or removes three signals per unit through UpdateConsumptionFunction.
            form.SetConsumptionEnabled(true, false);

            return form;
        }

        /// <summary>
        /// Loads the internal form options.
        /// </summary>
        /// <param name="_form">Form to load the configuration.</param>
        public override void LoadInternalConfigOptions(Control _form)
        {
            Internal.frmInternalMBS form = (Internal.frmInternalMBS)_form;
            mInternal.LoadFormOptions(form);
        }

        /// <summary>
        /// Loads the external form options.
        /// </summary>
        /// <param name="_form">Form to load the configuration.</param>
        public override void LoadExternalConfigOptions(Control _form)
        {
            QuameTix.Protocols.PA.frmExternalPA form = (QuameTix.Protocols.PA.frmExternalPA)_form;
            mExternal.LoadFormOptions(form, _mComm);
        }

        /// <summary>
        /// Communication object kept from InitializeExternalComms so that LoadExternalConfigOptions
        /// can pass it to the PA side. It stays unset until comms are initialised.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// Initializes the communications on the form.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            QuameTix.Protocols.PA.frmExternalPA form = (QuameTix.Protocols.PA.frmExternalPA)frmExternal;
            _mComm = commObject;
            form.InitializeComms(_mComm);
            // The form receives the line and unit limits currently set by UpdateProjectLicense.
            form.InitializeLicense(mExternal.MaxLines, mExternal.MaxUnits);
        }

        /// <summary>
        /// Parses protocol messages for the slave side.
        /// </summary>
        /// <param name="line">Incoming message.</param>
        /// <param name="id">ID of the signal that has changed.</param>
        /// <param name="value">New value of the signal.</param>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            //Removes trailing "\n" or "\r"
            if (line.EndsWith("\n") || line.EndsWith("\r"))
            {
                line = line.Substring(0, line.Length - 1);
            }

            //Removes trailing "\n" or "\r"
            if (line.EndsWith("\n") || line.EndsWith("\r"))
            {
                line = line.Substring(0, line.Length - 1);
            }

            try
            {
                // Messages starting with "0" belong to the Modbus side; every other message goes
                // to the PA side. On any parse failure, id and value are both set to -1.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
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
        /// Creates a protocol message to update a value.
        /// </summary>
        /// <param name="value">Value to update.</param>
        /// <param name="objIndex">Index of the cell object on the protocol list.</param>
        /// <returns>Message that will be send on protocol to update a value.</returns>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string update = "";
            try
            {
                // Column 1 is the Modbus value column. Any other column writes through the PA
                // side, built for the KTS platform. Failures are logged and return an empty line.
                if (columnIndex == 1)
                {
                    update = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    update = mExternal.CreateExternalUpdateValueLine(value, cfgId, PlatformGw.KTS);
                }
                return update;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Creates a protocol message to ask for a value.
        /// </summary>
        /// <param name="columnIndex">Column index of the updated cell.</param>
        /// <param name="objConfigID">Index of the updated cell on the object list.</param>
        /// <returns>Protocol message that will be sent to update a value.</returns>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string ask;
                if (columnIndex == 1)
                {
                    ask = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    // A PA value is requested only when IsExternalSignalReadable allows it.
                    // Otherwise, as on exceptions, an empty string is returned.
                    if (IsExternalSignalReadable(objConfigID))
                    {
                        ask = mExternal.CreateExternalAskValueLine(objConfigID);
                    }
                    else return "";
                }
                return ask;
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
                // Always returns two entries, Modbus first and PA second. Unreadable PA signals
                // and errors give empty strings.
                string[] ask = new string[2];
                ask[0] = mInternal.CreateInternalAskValueLine(objConfigID);

                if (IsExternalSignalReadable(objConfigID))
                {
                    ask[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                else ask[1] = "";

                return ask;
            }
            catch (Exception ex)
            {
                string[] ask = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return ask;
            }
        }

        public bool IsExternalSignalReadable(int objConfigID)
        {
            // The PA object is looked up again through GetSortedObject by its ConfigID. Global
            // signals (no line) that are not status signals are readable only for the six
            // occupancy parameters. Other non-status signals without an OU are not readable, and
            // every remaining signal, including non-status OU signals such as the demand limit, is
            // readable.
            var signal = mExternal.PaObjects[objConfigID];
            var item = mExternal.GetSortedObject(signal.ConfigID);
            if (item.LineIndex == -1 && !item.IsStatus)
            {
                if (item.SignalSpecIndex == SIG_MBS_PA_ALL_OCC_COOLSETP
                    || item.SignalSpecIndex == SIG_MBS_PA_ALL_OCC_HEATSETP
                    || item.SignalSpecIndex == SIG_MBS_PA_ALL_UNOCC_COOLSETP
                    || item.SignalSpecIndex == SIG_MBS_PA_ALL_UNOCC_HEATSETP
                    || item.SignalSpecIndex == SIG_MBS_PA_ALL_OCC_CONTCHECK
                    || item.SignalSpecIndex == SIG_MBS_PA_ALL_OCC_DEADBAND)
                {
                    return true;
                }
                return false;
            }
            else if (item.OuID == -1 && !item.IsStatus)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends a message to check if we can write in that row.
        /// </summary>
        /// <param name="index">Row index thats need to be checked.</param>
        /// <returns>A value true thats indicates if we can write in that row.</returns>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Sends a message to check if we can write in that row.
        /// </summary>
        /// <param name="index">Row index thats need to be checked.</param>
        /// <returns>A value true thats indicates if we can write in that row.</returns>
        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        #region MBS INTERNAL

        /// <summary>
        /// Updates the object fields with the internal form values after a change.
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Event parameters.</param>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // The Modbus side applies the form change and reports three things through flags:
            // whether anything changed, whether the grid must be rebuilt, and whether the register
            // base changed.
            bool changesMade = false;
            bool recreateObjects = false;
            bool hasBaseChanged = false;
            mInternal.UpdateInfoInternal(sender, e, ref changesMade, ref recreateObjects, ref hasBaseChanged);
            // A change away from TCP-only media while line 2 is in use needs the user to choose which port
            // to give up.
            if (changesMade && mInternal.Media != (int)Protocols.MB.Internal.MbsMedia.TCP)
            {
                ManageMstpChangeWithDualRtu(sender);
            }
            if (changesMade)
            {
                UpdateNeedSave(sender, e);
            }
            if (recreateObjects)
            {
                UpdateSignalsGridView("", e);
            }

            // A base change renames the address column header to the name the Modbus side gives
            // for the new base.
            if (hasBaseChanged)
            {
                var myArgs = new MyEventArgs
                {
                    Args = mInternal.GetNameColumnByBase()
                };
                UpdateColumnNameGridView(mInternal.COL_ADDRESS, myArgs);
            }
        }

        #endregion

        private void AddressModeChanged(object sender, EventArgs e)
        {
            // The sender is the new address mode value itself.
            mInternal.AddressMode = (Protocols.MB.MbsAddressMode)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        private void UpdateSignalsWithReadMode()
        {
            // Switching to FIXED discards every stored user address and recomputes all addresses
            // from the formula. Switching to CUSTOM keeps the current addresses and the store.
            // Either way the whole grid is refreshed afterwards.
            switch (mInternal.AddressMode)
            {
                case Protocols.MB.MbsAddressMode.FIXED:
                    AddressesStorer = new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    break;
                case Protocols.MB.MbsAddressMode.CUSTOM:
                    break;
            }
            UpdateSignals(null, new EventArgs());
        }


        private void ChangeObjectAddresses()
        {
            // With the store just emptied and the mode set to FIXED, GetAddressFromSignal returns
            // the computed address. Each new address is also pushed to the grid as a single-cell
            // update, using the object's ConfigID as the row index.
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                var mbsObj = new Protocols.MB.MbsObject(mInternal.MbsObjects[i]);
                var paObj = new Protocols.PA.PAObject(mExternal.PaObjects[i]);
                mbsObj.Address = GetAddressFromSignal(paObj.LineIndex, paObj.UnitID, paObj.SignalSpecIndex, paObj.OuID);
                mInternal.MbsObjects[i] = mbsObj;
                UpdateThisSignalGridView(new CellModificationModel()
                {
                    ColIndex = mInternal.COL_ADDRESS,
                    NewValue = mbsObj.Address.ToString(),
                    ObjIndex = -1,
                    RowIndex = mbsObj.ConfigID
                }, new EventArgs());
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Modifies the unit that has been changed, and creates or deletes the signals bound to it, depending on the
        /// whole project.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // Event arguments, in order, are: line index, unit index, whether this is an
            // add/remove action, and whether the grid must be rebuilt. The old OU and enabled flag
            // are captured before the stored unit is replaced, because UpdateOUSignals needs the
            // OU the unit had before.
            var evArgs = (MyEventArgs)e;
            var newUnit = new Protocols.PA.PAUnit((Protocols.PA.PAUnit)sender);
            int lineIdx = (int)evArgs.Args[0];
            int unitIdx = (int)evArgs.Args[1];
            bool onlyAddRemove = (bool)evArgs.Args[2];
            bool needRecreate = (bool)evArgs.Args[3];
            var _oldOUIndex = mExternal.LinesList[lineIdx].UnitsList[unitIdx].OutdoorUnit;
            var _oldEnabled = mExternal.LinesList[lineIdx].UnitsList[unitIdx].Enabled;
            var _newEnabled = newUnit.Enabled;
            // An unchanged unit changes nothing. A pending add/remove that also asks for a rebuild
            // still refreshes the grid and raises need-save.
            if (Protocols.PA.JalvirixPA.PAUnitsEqual(newUnit, mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                if (onlyAddRemove && needRecreate)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }
            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = newUnit;
            // If the line or the unit is now disabled, the unit's signals are removed and the OU
            // blocks re-evaluated. A unit that becomes enabled gets the OU check first and its own
            // signals afterwards. Any other change, such as an OU change while the unit stays
            // enabled, leaves the signals untouched here.
            if (!mExternal.LinesList[lineIdx].Enabled || !mExternal.LinesList[lineIdx].UnitsList[unitIdx].Enabled)
            {
                DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
                UpdateOUSignals(lineIdx, _oldOUIndex, newUnit.OutdoorUnit, unitIdx);
            }
            else if (_newEnabled && !_oldEnabled)
            {
                UpdateOUSignals(lineIdx, _oldOUIndex, newUnit.OutdoorUnit, unitIdx);
                CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
            }
            if (onlyAddRemove)
            {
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

        private void ModifyUnit(object sender, EventArgs e)
        {
            // Arguments are line index, unit index and rebuild flag. A changed, enabled unit has
            // its signals deleted and recreated, with the OU blocks re-evaluated in between, so
            // type and OU changes take effect. A disabled unit is only stored and does not raise
            // need-save.
            var evArgs = (MyEventArgs)e;
            var _unit = (Protocols.PA.PAUnit)sender;
            int lineIdx = (int)evArgs.Args[0];
            int unitIdx = (int)evArgs.Args[1];
            bool needRecreate = (bool)evArgs.Args[2];
            var _oldOUIndex = mExternal.LinesList[lineIdx].UnitsList[unitIdx].OutdoorUnit;
            var _newOUIndex = _unit.OutdoorUnit;
            if (Protocols.PA.JalvirixPA.PAUnitsEqual(_unit, mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                return;
            }
            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = _unit;
            if (!_unit.Enabled) return;
            DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
            UpdateOUSignals(lineIdx, _oldOUIndex, _newOUIndex, unitIdx);
            CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
            if (needRecreate)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        private void UpdateOUSignals(int lineIdx, int oldOUIndex, int newOUIndex, int currentUnit)
        {
            // oldOuEnabled ends true when no other enabled unit on the line uses the old OU, so
            // its block is deleted. newOuEnabled ends true when no other enabled unit already uses
            // the new OU, so a block is created. A disabled current unit never creates a block,
            // and on a disabled line nothing is deleted. Example: units 0 and 1 on OU 3, unit 0
            // moved to OU 4; OU 3 is kept and OU 4 gets its signals.
            var oldOuEnabled = true;
            var newOuEnabled = true;
            //search for a unit with this OU enabled
            if (!mExternal.LinesList[lineIdx].Enabled)
            {
                newOuEnabled = true;
                oldOuEnabled = false;
            }
            else
            {
                if (!mExternal.LinesList[lineIdx].UnitsList[currentUnit].Enabled)
                {
                    newOuEnabled = false;
                }

                foreach (var unit in mExternal.LinesList[lineIdx].UnitsList)
                {
                    if (unit.Index != currentUnit && unit.Enabled)
                    {
                        if (unit.OutdoorUnit == oldOUIndex)
                        {
                            oldOuEnabled = false;
                        }
                        if (unit.OutdoorUnit == newOUIndex)
                        {
                            newOuEnabled = false;
                        }
                    }
                }
            }

            if (oldOuEnabled)
            {
                // OU objects are those on the line with UnitID -1 and the given OU index. They are
                // deleted in descending ConfigID so that each ConfigID still equals its list index
                // when removed.
                var tempList = mExternal.PaObjects
                                .Where(x => x.LineIndex == lineIdx
                                        && x.UnitID == -1
                                        && x.OuID == oldOUIndex)
                                .ToList()
                                .OrderByDescending(x => x.ConfigID).ToList();
                foreach (var item in tempList)
                {
                    DeleteObject(item.ConfigID);
                }
            }
            if (newOuEnabled)
            {
                // The PA side supplies the insert point for the new OU block within the line.
                var configIDOffset = mExternal.GetIdToInsert(-1, newOUIndex, lineIdx);
                CreateOUSignals(lineIdx, newOUIndex, configIDOffset);
            }
        }

        public int CreateOUSignals(int lineIdx, int ouIndex, int configIDOffset)
        {
            // The block is smaller when any unit on this OU is PAC type, enabled or not: 5 signals
            // instead of 7, since compressors 2 and 3 are skipped. Existing ids from the insert
            // point on are shifted up by that count on both sides, the new objects fill the gap,
            // and both lists are re-sorted so that index and ConfigID agree. Offset 40 with a
            // non-PAC OU returns 47.
            var units = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.OutdoorUnit == ouIndex).ToList();
            var isPAC = false;
            if (units.Exists(o => o.Type == Protocols.PA.PAUnitType.PAC))
            {
                isPAC = true;
            }
            int sigIncrement;
            if (isPAC)
            {
                sigIncrement = 5;
            }
            else
            {
                sigIncrement = 7;
            }
            mInternal.IncrementIdxConfig(configIDOffset - 1, sigIncrement);
            mExternal.IncrementIdxConfig(configIDOffset - 1, sigIncrement);

            CreateThisOUSignals(lineIdx, ouIndex, configIDOffset, isPAC);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
            return configIDOffset + sigIncrement;
        }

        private void CreateThisOUSignals(int lineIdx, int ouIndex, int position, bool containsPACUnit)
        {
            int ieCurrentSignalSpecificIndex;

            // Position -1 appends at the end of the Modbus list; otherwise numbering starts at the
            // reserved offset. The counter restarts from the same value for the PA objects, so
            // each Modbus object and its PA twin share one ConfigID.
            if (position == -1)
                ieCurrentSignalSpecificIndex = mInternal.MbsObjects.Count;
            else
                ieCurrentSignalSpecificIndex = position;

            // Internal protocol creation
            CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_COMMERROR_S, ieCurrentSignalSpecificIndex++, 16, 0, -1, 0, true, true, false);
            CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_DEMANDLIMIT, ieCurrentSignalSpecificIndex++, 16, 0, -1, 2, true, true, false);
            CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_HIGHPRESSURE_S, ieCurrentSignalSpecificIndex++, 16, 0, -1, 0, true, true, false);
            CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_LOWPRESSURE_S, ieCurrentSignalSpecificIndex++, 16, 0, -1, 0, true, true, false);
            CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_COMPRESS1, ieCurrentSignalSpecificIndex++, 16, 0, -1, 0, true, true, false);

            // The last call of each block leaves the counter unincremented because nothing follows
            // it.
            if (!containsPACUnit)
            {
                CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_COMPRESS2, ieCurrentSignalSpecificIndex++, 16, 0, -1, 0, true, true, false);
                CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_COMPRESS3, ieCurrentSignalSpecificIndex, 16, 0, -1, 0, true, true, false);
            }

            // External protocol creation
            if (position == -1)
                ieCurrentSignalSpecificIndex = mInternal.MbsObjects.Count;
            else
                ieCurrentSignalSpecificIndex = position;

            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, -1, ouIndex, true, true, true, false,
                4, SIG_MBS_PA_OU_COMMERROR_S);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, -1, ouIndex, true, true, true, true,
                0, SIG_MBS_PA_OU_DEMANDLIMIT);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, -1, ouIndex, true, true, true, false,
                1, SIG_MBS_PA_OU_HIGHPRESSURE_S, 9, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, -1, ouIndex, true, true, true, false,
                2, SIG_MBS_PA_OU_LOWPRESSURE_S, 9, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, -1, ouIndex, true, true, true, false,
                3, SIG_MBS_PA_OU_COMPRESS1);

            if (!containsPACUnit)
            {
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, -1, ouIndex, true, true, true, SIG_MBS_PA_OU_COMPRESS2, 5);
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex, lineIdx, -1, ouIndex, true, true, true, SIG_MBS_PA_OU_COMPRESS3, 6);
            }
        }

        private void InitializeSignals(object sender, EventArgs e)
        {
            // Global signals are rebuilt before the lines. The sender must be the list of PA
            // lines, which InitializePALines casts it to.
            InitializeGlobalSignals();
            InitializePALines(sender, e);
        }

        private void InitializeGlobalSignals()
        {
            // Deleting and recreating the global block keeps its size in step with the occupancy
            // setting, which switches it between 19 and 25 signals.
            DeleteGlobalSignals();
            CreateGlobalSignals();
        }

        public void CreateGlobalSignals()
        {
            // Global signals go at the insert point the PA side returns for line, unit and OU all
            // -1. The count from GetGlobalSignalsToAdd must equal the number of objects
            // CreateGlobalSignalsWithParams creates on each side, or config ids and list indexes
            // drift apart.
            var configIdOffset = mExternal.GetIdToInsert(-1, -1, -1);
            var sigToAdd = GetGlobalSignalsToAdd();
            mInternal.IncrementIdxConfig(configIdOffset - 1, sigToAdd);
            mExternal.IncrementIdxConfig(configIdOffset - 1, sigToAdd);

            CreateGlobalSignalsWithParams(configIdOffset);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private int GetGlobalSignalsToAdd()
        {
            // The 19 fixed commands are: on, off, five modes, four fan speeds, seven vane settings
            // and the setpoint. Occupancy adds 6 parameters, for 25 in total.
            var sigToAdd = 19;
            if (mExternal.OccupConfig.Enabled)
            {
                sigToAdd += 6;
            }

            return sigToAdd;
        }

        private void CreateGlobalSignalsWithParams(int position)
        {
            int ieCurrentSignalSpecificIndex;

            if (position == -1)
                ieCurrentSignalSpecificIndex = mInternal.MbsObjects.Count;
            else
                ieCurrentSignalSpecificIndex = position;


            // Internal protocol creation
            if (mExternal.OccupConfig.Enabled)
            {
                // Occupancy parameters come first, matching their register numbers 0..5. The last
                // argument of each call is the conversion id; it is 9 for the four setpoints.
                CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_OCC_COOLSETP, ieCurrentSignalSpecificIndex++, 16, 1, -1, 2, true, true, true, 9);
                CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_OCC_HEATSETP, ieCurrentSignalSpecificIndex++, 16, 1, -1, 2, true, true, true, 9);
                CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_UNOCC_COOLSETP, ieCurrentSignalSpecificIndex++, 16, 1, -1, 2, true, true, true, 9);
                CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_UNOCC_HEATSETP, ieCurrentSignalSpecificIndex++, 16, 1, -1, 2, true, true, true, 9);
                CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_OCC_CONTCHECK, ieCurrentSignalSpecificIndex++, 16, 0, -1, 2, true, true, true);
                CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_OCC_DEADBAND, ieCurrentSignalSpecificIndex++, 16, 0, -1, 2, true, true, true);
            }

            // The on, off, mode, fan-speed and vane commands all use read/write argument 1 and
            // carry conversion ids between 0 and 6. For example, Mode Auto uses 1 and Mode Heat
            // uses 0.
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_ON, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 0);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_OFF, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 1);

            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_MODE_AUTO, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 1);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_MODE_HEAT, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 0);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_MODE_DRY, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 2);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_MODE_FAN, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 3);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_MODE_COOL, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 4);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_FANSPEED_AUTO, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 1);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_FANSPEED_LOW, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 0);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_FANSPEED_MED, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 3);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_FANSPEED_HIGH, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 5);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_STOP, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 1);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_POS1, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 2);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_POS2, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 3);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_POS3, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 4);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_POS4, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 5);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_POS5, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 6);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_SWING, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, true, true, 0);

            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_SETPOINT, ieCurrentSignalSpecificIndex, 16, 1, -1, 1, true, true, true, 9);

            // External protocol creation

            if (position == -1)
                ieCurrentSignalSpecificIndex = mInternal.MbsObjects.Count;
            else
                ieCurrentSignalSpecificIndex = position;

            // PA objects are numbered from the same start and in the same order, so each global PA
            // object shares its ConfigID with the Modbus object created above.
            if (mExternal.OccupConfig.Enabled)
            {
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 5, SIG_MBS_PA_ALL_OCC_COOLSETP);
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 6, SIG_MBS_PA_ALL_OCC_HEATSETP);
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 7, SIG_MBS_PA_ALL_UNOCC_COOLSETP);
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 8, SIG_MBS_PA_ALL_UNOCC_HEATSETP);
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 9, SIG_MBS_PA_ALL_OCC_CONTCHECK);
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 10, SIG_MBS_PA_ALL_OCC_DEADBAND);
            }

            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 0, SIG_MBS_PA_ALL_ON);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 0, SIG_MBS_PA_ALL_OFF);

            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 1, SIG_MBS_PA_ALL_MODE_AUTO);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 1, SIG_MBS_PA_ALL_MODE_HEAT);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 1, SIG_MBS_PA_ALL_MODE_DRY);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 1, SIG_MBS_PA_ALL_MODE_FAN);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 1, SIG_MBS_PA_ALL_MODE_COOL);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 2, SIG_MBS_PA_ALL_FANSPEED_AUTO);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 2, SIG_MBS_PA_ALL_FANSPEED_LOW);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 2, SIG_MBS_PA_ALL_FANSPEED_MED);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 2, SIG_MBS_PA_ALL_FANSPEED_HIGH);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_STOP);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_POS1);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_POS2);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_POS3);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_POS4);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_POS5);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_SWING);

            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex, -1, -1, -1, true, true, false, true, 4, SIG_MBS_PA_ALL_SETPOINT);
        }

        private void DeleteGlobalSignals()
        {
            // Global objects have line, unit and OU all set to -1. They are removed in descending
            // ConfigID to keep the remaining indexes valid.
            foreach (var item in mExternal.PaObjects
                                            .Where(x => x.LineIndex == -1
                                                     && x.UnitID == -1
                                                     && x.OuID == -1)
                                            .ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(item.ConfigID);
            }
        }

        private void InitializePALines(object sender, EventArgs e)
        {
            // The sender is the full list of lines. mExternal gets a new list holding the same
            // line objects, and each line is given a new units list before InitializePALine
            // rebuilds that line's signals. The grid and need-save events are raised once per line
            // and once more at the end.
            var linesList = (List<Protocols.PA.PALine>)sender; 

            mExternal.LinesList = linesList.ToList();

            for (int i = 0; i < linesList.Count; i++)
            {
                var auxLine = linesList[i];
                auxLine.UnitsList = linesList[i].UnitsList.ToList();
                mExternal.LinesList[i] = auxLine;
                InitializePALine(mExternal.LinesList[i], new MyEventArgs(i));
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        private void InitializePALine(object sender, EventArgs e)
        {
            // The line is copied and stored at its own Index. All objects of that line, both OU
            // and unit signals, are deleted in descending ConfigID. An enabled line then gets OU
            // blocks first and unit signals after; a disabled line ends with no signals.
            var newLine = new Protocols.PA.PALine((Protocols.PA.PALine)sender);
            mExternal.LinesList[newLine.Index] = newLine;
            foreach (var item in mExternal.PaObjects
                                            .Where(x => x.LineIndex == newLine.Index)
                                            .ToList()
                                            .OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(item.ConfigID);
            }
            if (mExternal.LinesList[newLine.Index].Enabled)
            {
                InitializeOUSignals(newLine.Index);
                foreach (Protocols.PA.PAUnit unit in mExternal.LinesList[newLine.Index].UnitsList.Where(x => x.Enabled))
                {
                    CreateUnitSignals(newLine.Index, unit);
                }
            }
            // Using the second line with any enabled unit conflicts with a Modbus media that uses RTU.
            // The user is asked which side to disable.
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

        private int CalculteIdToInsertBroadcast(int lineIdx)
        {
            var list = mExternal.PaObjects.Where(x => x.LineIndex < lineIdx).ToList();
            if (list.Count == 0)
            {
                return 0;
            }
            return list.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        private int CalculteIdToInsertGeneral()
        {
            return 0;
        }

        private void DeleteBroadcastSignals(int lineIdx)
        {
            // Removes the objects on the given line whose unit and OU are both -1, in descending
            // ConfigID.
            foreach (var item in mExternal.PaObjects.Where(x => x.LineIndex == lineIdx
                    && x.UnitID == -1 && x.OuID == -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(item.ConfigID);
            }
        }

        private void InitializeOUSignals(int lineIdx)
        {
            // Creates one OU block per distinct OU index used by enabled units; enabled units on
            // OUs 0, 0 and 2 create blocks for OU 0 and OU 2. The insert point is requested again
            // for each block rather than taken from CreateOUSignals' return value.
            var OuList = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();
            for (int i = 0; i < OuList.Count; i++)
            {
                int configIDOffset = mExternal.GetIdToInsert(-1, OuList[i], lineIdx);
                CreateOUSignals(lineIdx, OuList[i], configIDOffset);
            }
        }

        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            // Stores a changed unit without touching the signals. An unchanged unit does not raise
            // need-save.
            var evArgs = (MyEventArgs)e;
            var _unit = (Protocols.PA.PAUnit)sender;
            int lineIdx = (int)evArgs.Args[0];
            int unitIdx = (int)evArgs.Args[1];
            if (Protocols.PA.JalvirixPA.PAUnitsEqual(_unit, mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                return;
            }
            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = _unit;
            UpdateNeedSave("", e);
        }

        private void UpdateOccupancyConfig(object sender, EventArgs e)
        {
            // Occupancy adds six global signals and one per unit, so the table is rebuilt with the
            // new setting while the enabled flags are restored.
            mExternal.OccupConfig = new Protocols.PA.Models.PAOccupancyConfig((Protocols.PA.Models.PAOccupancyConfig)sender);
		    InitializeAndRestore();
            UpdateNeedSave("", e);
        }

        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            // The rebuild runs only when the new configuration's Enabled flag differs from the
            // current one, because only that flag adds or removes the three consumption signals
            // per unit. Edits to meters or assignments are just stored and marked for saving.
            var wasEnabled = mExternal.ConsumptionFunction.Enabled == ((ConsumptionFunction)sender).Enabled;
            mExternal.ConsumptionFunction = new ConsumptionFunction((ConsumptionFunction)sender);
            if (!wasEnabled) InitializeAndRestore();
            UpdateNeedSave("", e);
        }

        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
        }

        private void ModifyLineNoUpdate(object sender, EventArgs e)
        {
            // Stores a copy of the line at its Index without touching the signals.
            var newLine = new Protocols.PA.PALine((Protocols.PA.PALine)sender);
            mExternal.LinesList[newLine.Index] = newLine;
            UpdateNeedSave("", e);
        }

        private void DeleteUnitSignals(int lineIdx, Protocols.PA.PAUnit unit)
        {
            // Selects the unit's objects by line and UnitID equal to the unit's Index. OU and
            // global objects have UnitID -1 and are not touched.
            foreach (var item in mExternal.PaObjects
                                            .Where(x => x.LineIndex == lineIdx &&
                                                        x.UnitID == unit.Index)
                                            .ToList()
                                            .OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(item.ConfigID);
            }
        }

        public void CreateUnitSignals(int lineIdx, Protocols.PA.PAUnit unit)
        {
            int signalsToAdd;
            // Follows the same reserve, fill and sort steps as CreateOUSignals: the insert point
            // comes from the PA side, GetSignalsToAdd slots are opened on both sides, the objects
            // are created there, and both lists are re-sorted by ConfigID. The sensor setting is
            // read from the Modbus side at this moment.
            var configIDOffset = mExternal.GetIdToInsert(unit.Index, -1, lineIdx);

            signalsToAdd = GetSignalsToAdd(unit, mInternal.TempSensorConfig);

            mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);

            CreateSignalsWithParams(lineIdx, unit, mInternal.TempSensorConfig, configIDOffset);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void CreateSignalsWithParams(int lineIdx, Protocols.PA.PAUnit unit, TempSensor mbsTempSensor, int configID = -1)
        {
            int ieCurrentSignalSpecificIndex;

            // configID -1 appends at the end of each list. The Modbus counter then starts from
            // MbsObjects.Count and the PA counter from PaObjects.Count, which are equal only while
            // the lists stay parallel.
            if (configID == -1)
                ieCurrentSignalSpecificIndex = mInternal.MbsObjects.Count;
            else
                ieCurrentSignalSpecificIndex = configID;

            var unitIdx = unit.Index;
            var unitType = unit.Type;

            // Internal protocol creation
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_ONOFF, ieCurrentSignalSpecificIndex++, 16, 0, -1, 2, true, false, false);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_MODE, ieCurrentSignalSpecificIndex++, 16, 0, -1, 2, true, false, false);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_FANSPEED, ieCurrentSignalSpecificIndex++, 16, 0, -1, 2, true, false, false);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_VANEPOS, ieCurrentSignalSpecificIndex++, 16, 0, -1, 2, true, false, false, 7);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_SETPOINT, ieCurrentSignalSpecificIndex++, 16, 1, -1, 2, true, false, false, 9);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_AMBTEMP_S, ieCurrentSignalSpecificIndex++, 16, 1, -1, 0, true, false, false, 9);

            // With the Modbus temperature sensor enabled, the unit gets a Modbus ambient value
            // with read/write argument 2 and a real setpoint with argument 0. The setpoint's PA
            // object is then created with its third flag set to false.
            if (mbsTempSensor.Enabled)
            {
                CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_MBS_TEMP_AMB, ieCurrentSignalSpecificIndex++, 16, 1, -1, 2, true, false, false, 9);
                CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_REAL_TEMP_SP, ieCurrentSignalSpecificIndex++, 16, 1, -1, 0, true, false, false, 9);
            }
            
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_REMOTECONTROL, ieCurrentSignalSpecificIndex++, 16, 0, -1, 2, true, false, false);

            if (unitType != Protocols.PA.PAUnitType.PAC)
            {
                CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_DISCH_SETP_COOL, ieCurrentSignalSpecificIndex++, 16, 1, -1, 2, true, false, false, 9);
                CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_DISCH_SETP_HEAT, ieCurrentSignalSpecificIndex++, 16, 1, -1, 2, true, false, false, 9);
                CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_DISCH_CURRTEMP_S, ieCurrentSignalSpecificIndex++, 16, 1, -1, 0, true, false, false, 9);
            }

            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_HEAT_EXCHANGTEMP_S, ieCurrentSignalSpecificIndex++, 16, 1, -1, 0, true, false, false, 9);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_HEAT_SETP_UPLIMIT_S, ieCurrentSignalSpecificIndex++, 16, 1, -1, 0, true, false, false, 9);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_HEAT_SETP_LOWLIMIT_S, ieCurrentSignalSpecificIndex++, 16, 1, -1, 0, true, false, false, 9);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_COOL_SETP_UPLIMIT_S, ieCurrentSignalSpecificIndex++, 16, 1, -1, 0, true, false, false, 9);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_COOL_SETP_LOWLIMIT_S, ieCurrentSignalSpecificIndex++, 16, 1, -1, 0, true, false, false, 9);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_DRY_SETP_UPLIMIT_S, ieCurrentSignalSpecificIndex++, 16, 1, -1, 0, true, false, false, 9);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_DRY_SETP_LOWLIMIT_S, ieCurrentSignalSpecificIndex++, 16, 1, -1, 0, true, false, false, 9);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_AUTO_SETP_UPLIMIT_S, ieCurrentSignalSpecificIndex++, 16, 1, -1, 0, true, false, false, 9);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_AUTO_SETP_LOWLIMIT_S, ieCurrentSignalSpecificIndex++, 16, 1, -1, 0, true, false, false, 9);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_UNIT_ERRORCODE_S, ieCurrentSignalSpecificIndex++, 16, 0, -1, 0, true, false, false);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_FILTERALARM_S, ieCurrentSignalSpecificIndex++, 16, 0, -1, 0, true, false, false);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_FILTERRESET, ieCurrentSignalSpecificIndex++, 16, 0, -1, 1, true, false, false);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_COMMERROR_S, ieCurrentSignalSpecificIndex++, 16, 0, -1, 0, true, false, false);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_ALLOW_ONOFF, ieCurrentSignalSpecificIndex++, 16, 0, -1, 2, true, false, false, 10);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_ALLOW_MODE, ieCurrentSignalSpecificIndex++, 16, 0, -1, 2, true, false, false, 10);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_ALLOW_SETPOINT, ieCurrentSignalSpecificIndex++, 16, 0, -1, 2, true, false, false, 10);
            CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_UNITTYPE_S, ieCurrentSignalSpecificIndex++, 16, 0, -1, 0, true, false, false);

            if (mExternal.OccupConfig.Enabled)
            {
                CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_OCCUPANCY, ieCurrentSignalSpecificIndex++, 16, 0, -1, 2, true, false, false, 8);
            }

            if (mExternal.ConsumptionFunction.Enabled)
            {
                CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_CONSUMP_YESTERDAY_S, ieCurrentSignalSpecificIndex++, 16, 0, -1, 0, true, false, false);
                CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_CONSUMP_TODAY_S, ieCurrentSignalSpecificIndex++, 16, 0, -1, 0, true, false, false);
                CreatePAMBSObject(lineIdx, unitIdx, -1, SIG_MBS_PA_IU_CONSUMP_TOTAL_S, ieCurrentSignalSpecificIndex, 16, 0, -1, 0, true, false, false);
            }

            // External protocol creation
            if (configID == -1)
                ieCurrentSignalSpecificIndex = mExternal.PaObjects.Count;
            else
                ieCurrentSignalSpecificIndex = configID;

            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, true,
                SIG_MBS_PA_IU_ONOFF, 0);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, true,
                SIG_MBS_PA_IU_MODE, 1);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, true,
                3, SIG_MBS_PA_IU_FANSPEED);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, true,
                4, SIG_MBS_PA_IU_VANEPOS, 7, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, !mbsTempSensor.Enabled, true,
                2, SIG_MBS_PA_IU_SETPOINT, 9, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_AMBTEMP_S, 5, 9, true);

            if (mbsTempSensor.Enabled)
            {
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, false, true,
                SIG_MBS_PA_IU_CONSUMP_YESTERDAY_S, SIG_MBS_PA_IU_MBS_TEMP_AMB);
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                2, SIG_MBS_PA_IU_REAL_TEMP_SP, 9, true);
            }
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, true,
                SIG_MBS_PA_IU_REMOTECONTROL, 6);

            if (unitType != Protocols.PA.PAUnitType.PAC)
            {
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, true,
               SIG_MBS_PA_IU_DISCH_SETP_COOL, 7, 9, true);
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, true,
                    SIG_MBS_PA_IU_DISCH_SETP_HEAT, 8, 9, true);
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                    SIG_MBS_PA_IU_DISCH_CURRTEMP_S, 9, 9, true);
            }

            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_HEAT_EXCHANGTEMP_S, 10, 9, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_HEAT_SETP_UPLIMIT_S, 11, 9, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_HEAT_SETP_LOWLIMIT_S, 12, 9, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_COOL_SETP_UPLIMIT_S, 13, 9, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_COOL_SETP_LOWLIMIT_S, 14, 9, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_DRY_SETP_UPLIMIT_S, 15, 9, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_DRY_SETP_LOWLIMIT_S, 16, 9, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_AUTO_SETP_UPLIMIT_S, 17, 9, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_AUTO_SETP_LOWLIMIT_S, 18, 9, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_UNIT_ERRORCODE_S, 19);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_FILTERALARM_S, 20);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, false, true,
                SIG_MBS_PA_IU_FILTERRESET, 21);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                SIG_MBS_PA_IU_UNITTYPE_S, 22);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, true,
                22, SIG_MBS_PA_IU_ALLOW_ONOFF, 10, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, true,
                23, SIG_MBS_PA_IU_ALLOW_MODE, 10, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, true,
                24, SIG_MBS_PA_IU_ALLOW_SETPOINT, 10, true);
            mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                25, SIG_MBS_PA_IU_UNITTYPE_S);

            if (mExternal.OccupConfig.Enabled)
            {
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, true,
                    SIG_MBS_PA_IU_OCCUPANCY, SIG_MBS_PA_IU_OCCUPANCY, 8, true);
            }

            if (mExternal.ConsumptionFunction.Enabled)
            {
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                    SIG_MBS_PA_IU_CONSUMP_TOTAL_S, SIG_MBS_PA_IU_CONSUMP_YESTERDAY_S);
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex++, lineIdx, unitIdx, -1, false, true, true, false,
                    SIG_MBS_PA_IU_CONSUMP_TODAY_S, SIG_MBS_PA_IU_CONSUMP_TODAY_S);
                mExternal.CreatePAObject(ieCurrentSignalSpecificIndex, ieCurrentSignalSpecificIndex, lineIdx, unitIdx, -1, false, true, true, false,
                    SIG_MBS_PA_IU_MBS_TEMP_AMB, SIG_MBS_PA_IU_CONSUMP_TOTAL_S);
            }
        }

        private void CreatePAMBSObject(int lineIdx, int unitIdx, int ouIndex, int idxSignal, int idxConfigOffset, int lenBits, int format, int bit, int readWrite,
            bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // Creates one Modbus object whose ConfigID is idxConfigOffset. Its enabled flag comes
            // from the address store for this line, unit, OU and signal, and its address from
            // GetAddressFromSignal. Its description is the name plus the allowed values in
            // brackets, for example "On/Off (0-Off, 1-On)". GetAddressFromSignal takes the signal
            // number before the OU index.
            bool active = AddressesStorer.GetActiveFromUnit(true, idxSignal, unitIdx, ouIndex, lineIdx);

            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset,
                                GetSignalName(lineIdx, unitIdx, ouIndex, idxSignal) + " (" + GetAllowedValues(unitIdx, ouIndex, idxSignal) + ")",
                                active, lenBits, format, GetAddressFromSignal(lineIdx, unitIdx, idxSignal, ouIndex), bit, readWrite, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);
        }

        private int GetAddressFromSignal(int lineIdx, int IUIdx, int signalSpecIndex = SIG_MBS_PA_IU_ONOFF, int OUIdx = -1)
        {
            // In CUSTOM mode a stored user address for this signal wins over the computed one. In
            // FIXED mode the store is ignored.
            if (mInternal.AddressMode == Protocols.MB.MbsAddressMode.CUSTOM
                && AddressesStorer.Contains(signalSpecIndex, IUIdx, OUIdx, lineIdx, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalSpecIndex, IUIdx, OUIdx, lineIdx, true));
            }
            // For global signals the address is the fixed number 0..24; an unknown signal gives
            // -1.
            if (IUIdx == -1 && OUIdx == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_ALL_OCC_COOLSETP: return 0;
                    case SIG_MBS_PA_ALL_OCC_HEATSETP: return 1;
                    case SIG_MBS_PA_ALL_UNOCC_COOLSETP: return 2;
                    case SIG_MBS_PA_ALL_UNOCC_HEATSETP: return 3;
                    case SIG_MBS_PA_ALL_OCC_CONTCHECK: return 4;
                    case SIG_MBS_PA_ALL_OCC_DEADBAND: return 5;
                    case SIG_MBS_PA_ALL_ON: return 6;
                    case SIG_MBS_PA_ALL_OFF: return 7;
                    case SIG_MBS_PA_ALL_MODE_AUTO: return 8;
                    case SIG_MBS_PA_ALL_MODE_HEAT: return 9;
                    case SIG_MBS_PA_ALL_MODE_DRY: return 10;
                    case SIG_MBS_PA_ALL_MODE_FAN: return 11;
                    case SIG_MBS_PA_ALL_MODE_COOL: return 12;
                    case SIG_MBS_PA_ALL_FANSPEED_AUTO: return 13;
                    case SIG_MBS_PA_ALL_FANSPEED_LOW: return 14;
                    case SIG_MBS_PA_ALL_FANSPEED_MED: return 15;
                    case SIG_MBS_PA_ALL_FANSPEED_HIGH: return 16;
                    case SIG_MBS_PA_ALL_VANE_STOP: return 17;
                    case SIG_MBS_PA_ALL_VANE_POS1: return 18;
                    case SIG_MBS_PA_ALL_VANE_POS2: return 19;
                    case SIG_MBS_PA_ALL_VANE_POS3: return 20;
                    case SIG_MBS_PA_ALL_VANE_POS4: return 21;
                    case SIG_MBS_PA_ALL_VANE_POS5: return 22;
                    case SIG_MBS_PA_ALL_VANE_SWING: return 23;
                    case SIG_MBS_PA_ALL_SETPOINT: return 24;
                }
                return -1;
            }
            else if (OUIdx != -1)
            {
                int registerOffset;
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_OU_COMMERROR_S: registerOffset = 0; break;
                    case SIG_MBS_PA_OU_DEMANDLIMIT: registerOffset = 1; break;
                    case SIG_MBS_PA_OU_HIGHPRESSURE_S: registerOffset = 2; break;
                    case SIG_MBS_PA_OU_LOWPRESSURE_S: registerOffset = 3; break;
                    case SIG_MBS_PA_OU_COMPRESS1: registerOffset = 4; break;
                    case SIG_MBS_PA_OU_COMPRESS2: registerOffset = 5; break;
                    case SIG_MBS_PA_OU_COMPRESS3: registerOffset = 6; break;
                    default: return -1;
                }
                return (OUIdx + 1) * 25 + lineIdx * 10000 + 7000 + registerOffset;
            }
            else if (IUIdx != -1)
            {
                int registerOffset;
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_IU_ONOFF: registerOffset = 0; break;
                    case SIG_MBS_PA_IU_MODE: registerOffset = 1; break;
                    case SIG_MBS_PA_IU_FANSPEED: registerOffset = 2; break;
                    case SIG_MBS_PA_IU_VANEPOS: registerOffset = 3; break;
                    case SIG_MBS_PA_IU_SETPOINT: registerOffset = 4; break;
                    case SIG_MBS_PA_IU_AMBTEMP_S: registerOffset = 5; break;
                    case SIG_MBS_PA_IU_MBS_TEMP_AMB: registerOffset = 28; break;
                    case SIG_MBS_PA_IU_REAL_TEMP_SP: registerOffset = 29; break;
                    case SIG_MBS_PA_IU_REMOTECONTROL: registerOffset = 6; break;
                    case SIG_MBS_PA_IU_DISCH_SETP_COOL: registerOffset = 7; break;
                    case SIG_MBS_PA_IU_DISCH_SETP_HEAT: registerOffset = 8; break;
                    case SIG_MBS_PA_IU_DISCH_CURRTEMP_S: registerOffset = 9; break;
                    case SIG_MBS_PA_IU_HEAT_EXCHANGTEMP_S: registerOffset = 10; break;
                    case SIG_MBS_PA_IU_HEAT_SETP_UPLIMIT_S: registerOffset = 11; break;
                    case SIG_MBS_PA_IU_HEAT_SETP_LOWLIMIT_S: registerOffset = 12; break;
                    case SIG_MBS_PA_IU_COOL_SETP_UPLIMIT_S: registerOffset = 13; break;
                    case SIG_MBS_PA_IU_COOL_SETP_LOWLIMIT_S: registerOffset = 14; break;
                    case SIG_MBS_PA_IU_DRY_SETP_UPLIMIT_S: registerOffset = 15; break;
                    case SIG_MBS_PA_IU_DRY_SETP_LOWLIMIT_S: registerOffset = 16; break;
                    case SIG_MBS_PA_IU_AUTO_SETP_UPLIMIT_S: registerOffset = 17; break;
                    case SIG_MBS_PA_IU_AUTO_SETP_LOWLIMIT_S: registerOffset = 18; break;
                    case SIG_MBS_PA_IU_UNIT_ERRORCODE_S: registerOffset = 19; break;
                    case SIG_MBS_PA_IU_FILTERALARM_S: registerOffset = 20; break;
                    case SIG_MBS_PA_IU_FILTERRESET: registerOffset = 21; break;
                    case SIG_MBS_PA_IU_COMMERROR_S: registerOffset = 22; break;
                    case SIG_MBS_PA_IU_ALLOW_ONOFF: registerOffset = 23; break;
                    case SIG_MBS_PA_IU_ALLOW_MODE: registerOffset = 24; break;
                    case SIG_MBS_PA_IU_ALLOW_SETPOINT: registerOffset = 25; break;
                    case SIG_MBS_PA_IU_UNITTYPE_S: registerOffset = 26; break;
                    case SIG_MBS_PA_IU_OCCUPANCY: registerOffset = 27; break;
                    case SIG_MBS_PA_IU_CONSUMP_YESTERDAY_S: registerOffset = 30; break;
                    case SIG_MBS_PA_IU_CONSUMP_TODAY_S: registerOffset = 31; break;
                    case SIG_MBS_PA_IU_CONSUMP_TOTAL_S: registerOffset = 32; break;
                    default: return -1;
                }
                return (IUIdx + 1) * 100 + lineIdx * 10000 + registerOffset;
            }
            else return 0;
        }

        private int GetSignalsToAdd(Protocols.PA.PAUnit unit, TempSensor paTempSensor)
        {
            // Must equal the number of CreatePAMBSObject calls CreateSignalsWithParams makes for
            // this unit. That is 27 base signals for non-PAC units or 24 for PAC units (no
            // discharge signals), plus 2 for the sensor, 1 for occupancy and 3 for consumption.
            // For example, a PAC unit with sensor and consumption gives 24 + 2 + 3 = 29.
            int sigIncrement;

            if (unit.Type != Protocols.PA.PAUnitType.PAC)
            {
                sigIncrement = 27;
            }
            else
            {
                sigIncrement = 24;
            }
            
            if (paTempSensor.Enabled)
            {
                sigIncrement += 2;
            }

            if(mExternal.OccupConfig.Enabled)
            {
                sigIncrement += 1;
            }

            if (mExternal.ConsumptionFunction.Enabled)
            {
                sigIncrement += 3;
            }

            return sigIncrement;
        }

        private int CalculteIdToInsert(int lineIdx, int selectedUnit)
        {
            // Returns one past the highest ConfigID on the line among objects whose UnitID is
            // below the selected unit, or 0 if there are none. OU objects (UnitID -1) count as
            // lower. For example, unit 2 when unit 1 ends at ConfigID 60 gives 61.
            var list = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx
                                    && x.UnitID < selectedUnit).ToList();
            
            if (list.Count == 0)
            {
                return 0;
            }

            return list.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }


        #region Regular MBS - PA

        public override List<int> GetListVisibleCols()
        {
            var visibleCols = new List<int>();

            // PA visible column indexes are listed after the Modbus ones and offset by the Modbus
            // column count, matching the grid layout.
            int offset = 0;

            mInternal.GetVisibleColumns(visibleCols, offset);

            offset += mInternal.ColumnsCount;

            mExternal.GetVisibleColumns(visibleCols, offset);
            return visibleCols;
        }

        /// <summary>
        /// Get the specific headers of the project column headers
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var headers = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
            {
                headers.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return headers;
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allow = true;
            // Modbus columns ask the Modbus side, and PA columns ask the PA side with the grid
            // index. Any column beyond both sets allows multi-change.
            if (columnIndex < mInternal.ColumnsCount)
            {
                allow = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allow = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return allow;
        }

        /// <summary>
        /// Returns true when the device of the object is enabled.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.PaObjects[objectId]))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if a value is valid for the cell type.
        /// </summary>
        /// <param name="firstRowIndex">Row index of the first row of selected rows.</param>
        /// <param name="rowIndex">Row index of the object checked.</param>
        /// <param name="columnIndex">Column index of the cell checked.</param>
        /// <param name="value">Value to be checked.</param>
        /// <returns>Turn true if it is a valid value, turn false if it is not.</returns>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Is the protocol configuration a fixed one (no objects can be created, deleted or modified)?
        /// </summary>
        /// <returns>True if the configuration is fixed, false otherwise.</returns>
        public override bool IsFixedRows()
        {
            // Rows are generated from lines and units, so the user cannot add or delete them.
            return true;
        }

        /// <summary>
        /// Is import highway needed with this app selected option?
        /// </summary>
        /// <returns>True this AppId needs highway import</returns>
        public override bool ImportAvailable()
        {
            return false;
        }

        public override bool ConversionsEnabled()
        {
            // While this is false, conversion columns are not added to the grid and
            // PopulateExtraParameters is not called.
            return false;
        }

        /// <summary>
        /// Gets the internal modbus protocol handler.
        /// </summary>
        /// <returns></returns>
        public override Protocols.InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                if (new Version(connectedDevice.AppVersion) < new Version("1.0.1.0"))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError($"Unable to execute CheckBWCompatibility: Error -> {ex.Message}");
                return true;
            }
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            var tempObj = mExternal.PaObjects[objIndex];
            return Protocols.PA.JalvirixPA.GetSignalAllowedValues(tempObj.SignalIndex, tempObj.OuID, tempObj.UnitID,
                    mExternal.TemperatureMode, PlatformGw.KTS);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // The Modbus-side tooltip is looked up with the unit, OU and signal number of the PA
            // object at the same index. It is the same text CreatePAMBSObject puts in brackets in
            // the description.
            var tempObj = mExternal.PaObjects[objIndex];
            return GetAllowedValues(tempObj.UnitID, tempObj.OuID, tempObj.SignalSpecIndex);
        }

        private string GetAllowedValues(int IUIdx, int OUIdx, int signalSpecIndex)
        {
            // Texts are chosen by group, as for addresses: unit and OU both -1 means global, an OU
            // index means an OU signal, and otherwise it is an IU signal. "(x10)" marks values
            // carried multiplied by ten, so 23.5 ºC is carried as 235. Unknown numbers give an
            // empty string.
            if (IUIdx == -1 && OUIdx == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_ALL_OCC_COOLSETP: return "(x10) -15..60ºC/4..140ºF";
                    case SIG_MBS_PA_ALL_OCC_HEATSETP: return "(x10) -15..60ºC/4..140ºF";
                    case SIG_MBS_PA_ALL_UNOCC_COOLSETP: return "(x10) -15..60ºC/4..140ºF";
                    case SIG_MBS_PA_ALL_UNOCC_HEATSETP: return "(x10) -15..60ºC/4..140ºF";
                    case SIG_MBS_PA_ALL_OCC_CONTCHECK: return "0-Disabled, 1-Enabled";
                    case SIG_MBS_PA_ALL_OCC_DEADBAND: return "0-Off,1-Current mode";
                    case SIG_MBS_PA_ALL_ON: return "1-Set the units On";
                    case SIG_MBS_PA_ALL_OFF: return "1-Set the units Off";
                    case SIG_MBS_PA_ALL_MODE_AUTO: return "1-Set Auto Mode";
                    case SIG_MBS_PA_ALL_MODE_HEAT: return "1-Set Heat Mode";
                    case SIG_MBS_PA_ALL_MODE_DRY: return "1-Set Dry Mode";
                    case SIG_MBS_PA_ALL_MODE_FAN: return "1-Set Fan Mode";
                    case SIG_MBS_PA_ALL_MODE_COOL: return "1-Set Cool Mode";
                    case SIG_MBS_PA_ALL_FANSPEED_AUTO: return "1-Set Fan Speed Auto";
                    case SIG_MBS_PA_ALL_FANSPEED_LOW: return "1-Set Fan Speed Low";
                    case SIG_MBS_PA_ALL_FANSPEED_MED: return "1-Set Fan Speed Med";
                    case SIG_MBS_PA_ALL_FANSPEED_HIGH: return "1-Set Fan Speed High";
                    case SIG_MBS_PA_ALL_VANE_STOP: return "1-Set Vanes Stop";
                    case SIG_MBS_PA_ALL_VANE_POS1: return "1-Set Vanes Pos1";
                    case SIG_MBS_PA_ALL_VANE_POS2: return "1-Set Vanes Pos2";
                    case SIG_MBS_PA_ALL_VANE_POS3: return "1-Set Vanes Pos3";
                    case SIG_MBS_PA_ALL_VANE_POS4: return "1-Set Vanes Pos4";
                    case SIG_MBS_PA_ALL_VANE_POS5: return "1-Set Vanes Pos5";
                    case SIG_MBS_PA_ALL_VANE_SWING: return "1-Set Vanes Swing";
                    case SIG_MBS_PA_ALL_SETPOINT: return "x10ºC/ºF";
                }
                return "";
            }
            else if (OUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_OU_COMMERROR_S: return "0-No error,1-Error";
                    case SIG_MBS_PA_OU_DEMANDLIMIT: return "0..200 % - 255-No limit";
                    case SIG_MBS_PA_OU_HIGHPRESSURE_S: return "(x10) bar";
                    case SIG_MBS_PA_OU_LOWPRESSURE_S: return "(x10) bar";
                    case SIG_MBS_PA_OU_COMPRESS1: return "0..16777215 hours";
                    case SIG_MBS_PA_OU_COMPRESS2: return "0..16777215 hours";
                    case SIG_MBS_PA_OU_COMPRESS3: return "0..16777215 hours";
                }
                return "";
            }
            else if (IUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_IU_ONOFF: return "0-Off, 1-On";
                    case SIG_MBS_PA_IU_MODE: return "0-Auto,1-Heat,2-Dry,3-Fan,4-Cool,5-AutoHeat,6-AutoCool";
                    case SIG_MBS_PA_IU_FANSPEED: return "0-Auto,1-Low,2-Low+,3-Med,4-Med+,5-High";
                    case SIG_MBS_PA_IU_VANEPOS: return "0-Stop,1-Pos1,2-Pos2,3-Pos3,4-Pos4,5-Pos5,10-Swing";
                    case SIG_MBS_PA_IU_SETPOINT: return "(x10) ºC/ºF";
                    case SIG_MBS_PA_IU_AMBTEMP_S: return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_MBS_TEMP_AMB: return "(x10) (ºC/ºF)";
                    case SIG_MBS_PA_IU_REAL_TEMP_SP: return "(x10) (ºC/ºF)";
                    case SIG_MBS_PA_IU_REMOTECONTROL: return "0-Body sensor,1-Remote control sensor";
                    case SIG_MBS_PA_IU_DISCH_SETP_COOL: return "(x10) -10..10ºC/13..50ºF";
                    case SIG_MBS_PA_IU_DISCH_SETP_HEAT: return "(x10) -10..10ºC/13..50ºF";
                    case SIG_MBS_PA_IU_DISCH_CURRTEMP_S: return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_HEAT_EXCHANGTEMP_S: return "(x10) -1..26ºC/30..79ºF";
                    case SIG_MBS_PA_IU_HEAT_SETP_UPLIMIT_S: return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_HEAT_SETP_LOWLIMIT_S: return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_COOL_SETP_UPLIMIT_S: return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_COOL_SETP_LOWLIMIT_S: return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_DRY_SETP_UPLIMIT_S: return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_DRY_SETP_LOWLIMIT_S: return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_AUTO_SETP_UPLIMIT_S: return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_AUTO_SETP_LOWLIMIT_S: return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_UNIT_ERRORCODE_S: return "0-No Error,X-Error(0..255)";
                    case SIG_MBS_PA_IU_FILTERALARM_S: return "0-Normal,1-Alarm";
                    case SIG_MBS_PA_IU_FILTERRESET: return "0-No reset,1-Reset";
                    case SIG_MBS_PA_IU_COMMERROR_S: return "0-No error,1-Error";
                    case SIG_MBS_PA_IU_ALLOW_ONOFF: return "0-Allow,1-Not allow";
                    case SIG_MBS_PA_IU_ALLOW_MODE: return "0-Allow,1-Not allow";
                    case SIG_MBS_PA_IU_ALLOW_SETPOINT: return "0-Allow,1-Not allow";
                    case SIG_MBS_PA_IU_UNITTYPE_S: return "0-Not Defined,1-TBD,2-GHP,3-PAC,4-VRF";
                    case SIG_MBS_PA_IU_OCCUPANCY: return "1-Occupied, 2-Unoccupied, 3-Disable";
                    case SIG_MBS_PA_IU_CONSUMP_TODAY_S:
                    case SIG_MBS_PA_IU_CONSUMP_YESTERDAY_S:
                    case SIG_MBS_PA_IU_CONSUMP_TOTAL_S: return "kWh";
                }
                return "";
            }
            return "";
        }

        private string GetSignalName(int lineIdx, int IUIdx, int OUIndex, int signalSpecIndex)
        {
            // Uses the same three-way group choice as GetAllowedValues. Unknown numbers give an
            // empty name.
            if (IUIdx == -1 && OUIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_ALL_OCC_COOLSETP: return "Occupancy Cool Setpoint";
                    case SIG_MBS_PA_ALL_OCC_HEATSETP: return "Occupancy Heat Setpoint";
                    case SIG_MBS_PA_ALL_UNOCC_COOLSETP: return "Unoccupancy Cool Setpoint)";
                    case SIG_MBS_PA_ALL_UNOCC_HEATSETP: return "Unoccupancy Heat Setpoint";
                    case SIG_MBS_PA_ALL_OCC_CONTCHECK: return "Occupancy Continuous Check";
                    case SIG_MBS_PA_ALL_OCC_DEADBAND: return "Unoccupancy Deadband Action";
                    case SIG_MBS_PA_ALL_ON: return "On (all the units)";
                    case SIG_MBS_PA_ALL_OFF: return "Off (all the units)";
                    case SIG_MBS_PA_ALL_MODE_AUTO: return "Operation Mode Auto (all the units)";
                    case SIG_MBS_PA_ALL_MODE_HEAT: return "Operation Mode Heat (all the units";
                    case SIG_MBS_PA_ALL_MODE_DRY: return "Operation Mode Dry (all the units)";
                    case SIG_MBS_PA_ALL_MODE_FAN: return "Operation Mode Fan (all the units)";
                    case SIG_MBS_PA_ALL_MODE_COOL: return "Operation Mode Cool (all the units)";
                    case SIG_MBS_PA_ALL_FANSPEED_AUTO: return "Fan Speed Auto (all the units)";
                    case SIG_MBS_PA_ALL_FANSPEED_LOW: return "Fan Speed Low (all the units)";
                    case SIG_MBS_PA_ALL_FANSPEED_MED: return "Fan Speed Med (all the units)";
                    case SIG_MBS_PA_ALL_FANSPEED_HIGH: return "Fan Speed High (all the units)";
                    case SIG_MBS_PA_ALL_VANE_STOP: return "Vanes Stop (all the units)";
                    case SIG_MBS_PA_ALL_VANE_POS1: return "Vanes Position 1 (all the units)";
                    case SIG_MBS_PA_ALL_VANE_POS2: return "Vanes Position 2 (all the units)";
                    case SIG_MBS_PA_ALL_VANE_POS3: return "Vanes Position 3 (all the units)";
                    case SIG_MBS_PA_ALL_VANE_POS4: return "Vanes Position 4 (all the units)";
                    case SIG_MBS_PA_ALL_VANE_POS5: return "Vanes Position 5 (all the units)";
                    case SIG_MBS_PA_ALL_VANE_SWING: return "Vanes Swing (all the units)";
                    case SIG_MBS_PA_ALL_SETPOINT: return "Temperature Setpoint (all units)";
                }
                return "";
            }
            if (OUIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_OU_COMMERROR_S: return "Communication Error OU";
                    case SIG_MBS_PA_OU_DEMANDLIMIT: return "Demand Limit. Ratio";
                    case SIG_MBS_PA_OU_HIGHPRESSURE_S: return "High Pressure Sensor";
                    case SIG_MBS_PA_OU_LOWPRESSURE_S: return "Low Pressure Sensor";
                    case SIG_MBS_PA_OU_COMPRESS1: return "Compressor 1 Operation Time";
                    case SIG_MBS_PA_OU_COMPRESS2: return "Compressor 2 Operation Time";
                    case SIG_MBS_PA_OU_COMPRESS3: return "Compressor 3 Operation Time";
                }
                return "";
            }
            if (IUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_IU_ONOFF: return "On/Off";
                    case SIG_MBS_PA_IU_MODE: return "Operation Mode";
                    case SIG_MBS_PA_IU_FANSPEED: return "Fan Speed";
                    case SIG_MBS_PA_IU_VANEPOS: return "Vane Position";
                    case SIG_MBS_PA_IU_SETPOINT: return "Temperature Setpoint";
                    case SIG_MBS_PA_IU_AMBTEMP_S: return "Ambient Temperature";
                    case SIG_MBS_PA_IU_MBS_TEMP_AMB: return "Modbus ambient temperature";
                    case SIG_MBS_PA_IU_REAL_TEMP_SP: return "AC Real Temperature Setpoint";
                    case SIG_MBS_PA_IU_REMOTECONTROL: return "Wired Remote Controller";
                    case SIG_MBS_PA_IU_DISCH_SETP_COOL: return "Discharge Setpoint Temp. Cool";
                    case SIG_MBS_PA_IU_DISCH_SETP_HEAT: return "Discharge Setpoint Temp. Heat";
                    case SIG_MBS_PA_IU_DISCH_CURRTEMP_S: return "Discharge Current Temp.";
                    case SIG_MBS_PA_IU_HEAT_EXCHANGTEMP_S: return "Heat Exchanger Temp.";
                    case SIG_MBS_PA_IU_HEAT_SETP_UPLIMIT_S: return "Heat Setpoint Up Limit";
                    case SIG_MBS_PA_IU_HEAT_SETP_LOWLIMIT_S: return "Heat Setpoint Low Limit";
                    case SIG_MBS_PA_IU_COOL_SETP_UPLIMIT_S: return "Cool Setpoint Up Limit";
                    case SIG_MBS_PA_IU_COOL_SETP_LOWLIMIT_S: return "Cool Setpoint Low Limit";
                    case SIG_MBS_PA_IU_DRY_SETP_UPLIMIT_S: return "Dry Setpoint Up Limit";
                    case SIG_MBS_PA_IU_DRY_SETP_LOWLIMIT_S: return "Dry Setpoint Low Limit";
                    case SIG_MBS_PA_IU_AUTO_SETP_UPLIMIT_S: return "Auto Setpoint Up Limit";
                    case SIG_MBS_PA_IU_AUTO_SETP_LOWLIMIT_S: return "Auto Setpoint Low Limit";
                    case SIG_MBS_PA_IU_UNIT_ERRORCODE_S: return "Unit Error code";
                    case SIG_MBS_PA_IU_FILTERALARM_S: return "Filter Alarm";
                    case SIG_MBS_PA_IU_FILTERRESET: return "Filter Alarm Reset";
                    case SIG_MBS_PA_IU_COMMERROR_S: return "Communication Error IU";
                    case SIG_MBS_PA_IU_ALLOW_ONOFF: return "Allow On/Off from RC";
                    case SIG_MBS_PA_IU_ALLOW_MODE: return "Allow Mode from RC";
                    case SIG_MBS_PA_IU_ALLOW_SETPOINT: return "Allow Setpoint from RC";
                    case SIG_MBS_PA_IU_UNITTYPE_S: return "Unit Type";
                    case SIG_MBS_PA_IU_OCCUPANCY: return "Occupancy";
                    case SIG_MBS_PA_IU_CONSUMP_YESTERDAY_S: return "Consumption Yesterday";
                    case SIG_MBS_PA_IU_CONSUMP_TODAY_S: return "Consumption Today";
                    case SIG_MBS_PA_IU_CONSUMP_TOTAL_S: return "Consumption Total";

                }
                return "";
            }
            return "";
        }

        /// <summary>
        /// Recreates the signals when the signal definition change on the software.
        /// </summary>
        /// <param name="projVersion">Project sofware version.</param>
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Recreates the signals when the signal definition change on the software.
        /// </summary>
        /// <param name="projVersion">Project sofware version.</param>
        public override void RecreateSignals(Version projVersion)
        {
            // Conversions are reset first because the new signals use conversion ids 0..10, which
            // InitializeConversions defines. The same snapshot, rebuild and restore steps as
            // InitializeAndRestore then run.
            InitializeConversions();
            var mbsObjectsOld = mInternal.MbsObjects.ToList();
            var paObjectsOld = mExternal.PaObjects.ToList();
		    InitializeSignals(mExternal.LinesList, new EventArgs());

	        RestoreUserConfig(mbsObjectsOld, paObjectsOld);
        }

	    private void RestoreUserConfig(List<Protocols.MB.MbsObject> _userMBSObjects, List<Protocols.PA.PAObject> _userPAObjects)
	    {
		    // The two snapshots are parallel, so the i-th Modbus object belongs to the i-th PA
		    // object. A new object matching on line, unit, OU and both signal numbers takes over
		    // the old enabled flag. Old signals with no match are dropped, and new signals keep
		    // the enabled value they were created with.
		    for (var i = 0; i < _userMBSObjects.Count; i++)
		    {
			    var idx = mExternal.PaObjects.FindIndex(x =>
				    x.LineIndex == _userPAObjects[i].LineIndex
				    && x.UnitID == _userPAObjects[i].UnitID
				    && x.OuID == _userPAObjects[i].OuID
				    && x.SignalSpecIndex == _userPAObjects[i].SignalSpecIndex
				    && x.SignalIndex == _userPAObjects[i].SignalIndex);
			    if (idx != -1)
			    {
				    var temp = new Protocols.MB.MbsObject(mInternal.MbsObjects[idx]);
				    temp.IsEnabled = _userMBSObjects[i].IsEnabled;
				    mInternal.MbsObjects[idx] = temp;
			    }
		    }
	    }

        public void InitializeConversions()
        {
            // Rebuilds the operations and remappings from scratch. The operation numbers 0..10 are
            // the conversion ids passed when signals are created. Operations 0..8 carry 0..8 as
            // their third argument, operation 10 carries 9, and these match the remapping ids
            // created below; operation 9 is arithmetic.
            mOperations.Clear();
            mFilters.Clear();
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 7, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 8, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.ARITH, -1, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.LUT_REMAP, 9, 0, 0, 0));
            // The second argument of each remapping equals its number of pairs. Remappings 0..6
            // pair the single value 1 with 1, 0, 2, 3, 4, 5 and 6 in turn. Remapping 7 pairs
            // 0,1,2,3,4,5,10 with 0,2,3,4,5,6,1, so 10 pairs with 1. Remapping 8 pairs 1,2,3 with
            // 1,2,0, and remapping 9 swaps 0 and 1.
            mRemappings.Clear();
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 1, 0, 0,
                new[] { 1f },
                new[] { 1f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 1, 0, 0,
                new[] { 1f },
                new[] { 0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 1, 0, 0,
                new[] { 1f },
                new[] { 2f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0, 0,
                new[] { 1f },
                new[] { 3f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 1, 0, 0,
                new[] { 1f },
                new[] { 4f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0, 0,
                new[] { 1f },
                new[] { 5f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 1, 0, 0,
                new[] { 1f },
                new[] { 6f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 7, 0, 0,
                new[] { 0f, 1f, 2f, 3f, 4f, 5f, 10f },
                new[] { 0f, 2f, 3f, 4f, 5f, 6f, 1f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(8, 3, 0, 0,
                new[] { 1f, 2f, 3f },
                new[] { 1f, 2f, 0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(9, 2, 0, 0,
                new[] { 0f, 1f },
                new[] { 1f, 0f }));
        }

        #endregion Regular MBS - PA

        #region Unique MBS - PA

        /// <summary>
        /// Takes the border into account when updating de GW.
        /// </summary>
        /// <param name="objIndex">Current updated object.</param>
        /// <param name="lastIndex">Last updated object.</param>
        /// <returns></returns>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // An index equal to the list count means there is no next object, so no border is
                // needed. Otherwise a border is needed when the unit or the OU changes between the
                // last and the current object, for example from unit 3's last signal to unit 4's
                // first. Errors such as an out-of-range index give false.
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

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            // Modbus columns are validated with the grid index. PA columns use the index minus the
            // Modbus column count, so the PA side sees its own numbering. Any other column passes.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out var col, null);
            }
            if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out var col, null);
            }
            return true;
        }

        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            if (connectedDevice != null && connectedDevice.IsConnected && Convert.ToInt32(connectedDevice.AppId) == (int)AppId.PA_AC_MBS)
            {
                // A two-line license on a gateway whose Modbus media is not TCP only triggers a
                // warning message. The returned true means the message is set.
                if (mInternal.Media != (int)Protocols.MB.Internal.MbsMedia.TCP && mExternal.MaxLines == 2)
                {
                    message = Resources.message_low_mbs;
                    return true;
                }
            }
            return false;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With hiding on, a row is shown only when both its PA device and its Modbus object
            // are enabled. With hiding off, every row is shown.
            if (HideDisabledRows)
            {
                row.Visible = (mExternal.IsEnabledDevice(mExternal.PaObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled);
            }
            else
            {
                row.Visible = true;
            }
        }

        private void ManageMstpChangeWithDualRtu(object sender)
        {
            if (mExternal.LinesList.Count >= 2 && mExternal.LinesList[1].Enabled)
            {
                if (mExternal.LinesList[1].UnitsList.Any(x => x.Enabled))
                {
                    if (MetroMessageBox.Show(Application.OpenForms[0], MBS_Resources.warning_pa_mstpChangeWithDualRtu, "",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        mExternal.DisableRtuPortB();
                    }
                    else
                    {
                        mInternal.DisableRTU();
                    }
                }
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

        private void ManageDualRtuChangeWithMstp()
        {
            if (mInternal.Media != (int)Protocols.MB.Internal.MbsMedia.TCP)
            {
                if (MetroMessageBox.Show(Application.OpenForms[0], MBS_Resources.warning_pa_dualRtuChangeWithMstp, "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    mInternal.DisableRTU();
                }
                else
                {
                    mExternal.DisableRtuPortB();
                }
            }
        }

        public override int[] GetInternalIdxToHide()
        {
            return new int[] { 8 };
        }

        public override bool HasGatewayImage { get => true; }
        public override bool HasModelSelector { get => true; }
        public override bool HasGatewayInformation { get => true; }
        public override bool HasSupportedLicenses { get => true; }
        public override bool HasSupportedOrderCodes { get => true; }
        public override string GetImagePath { get => null; }

        public override string[] GetInformationGateway
        {
            get => new string[] { "*Some extra features are only available for S700 products" };
        }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // Licence options come from the PA side for the KTS platform.
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "INMBSPANxxxOvoo" };
        }
        #endregion Unique MBS - PA
    }
}
