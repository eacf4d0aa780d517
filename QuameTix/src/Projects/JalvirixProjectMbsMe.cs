/*
 * Keeps a Modbus slave table and a list of central-controller points as two parallel lists:
 * position i of MbsObjects and position i of MeObjects form one grid row. Rows are generated from
 * the controller and group setup in mExternal.G50List. Each generator shifts later ConfigIDs,
 * writes Modbus and then Me objects from one start index, and re-sorts both lists by ConfigID.
 * Addresses come from a per-mode formula or, in CUSTOM mode, from AddressesStorer, which keeps
 * user edits across rebuilds. Grid edits, Excel import and form events update these lists, and
 * PreXBLActions turns the enabled pairs into sorted, cross-linked export lists.
 */
using QuameTix.Common;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.ME;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using SelroTor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TextButton;

namespace QuameTix.Projects
{
    /// <summary>
    /// Project that links a Modbus slave table (mInternal) to the central controllers and their
    /// groups (mExternal). Both sides keep one object per grid row, and row i of MbsObjects always
    /// pairs with row i of MeObjects. Every method that adds, removes or reorders rows changes both
    /// lists the same way.
    /// </summary>
    public class JalvirixProjectMbsMe : IntesisProject
    {
        //Constants SignalsIndex
        public const int SIG_MBS_ME_ALL_COMERR = 0;
        /// <summary>
        /// Controller-wide signals are numbered 0..29. CreateThisControllerSignals emits exactly
        /// these 30 rows per controller. GetAddressFromSignal adds the index to the controller
        /// base, so renumbering one of them moves its register.
        /// </summary>
        public const int SIG_MBS_ME_ALL_W_RESET = 1;
        /// <summary>
        /// Every controller-wide command row is created with readWrite 1 in
        /// CreateThisControllerSignals. Only SIG_MBS_ME_ALL_COMERR, the status row, uses 0. In
        /// FIXED mode the register is the controller base plus this index, so controller 0's
        /// SIG_MBS_ME_ALL_W_ON sits at register 2 and controller 1's at 32.
        /// </summary>
        public const int SIG_MBS_ME_ALL_W_ON = 2;
        public const int SIG_MBS_ME_ALL_W_OFF = 3;
        /// <summary>
        /// The six IC mode commands (indexes 4..9) are created with conversion ids 2, 3, 4, 5, 6
        /// and 9. Each id selects a one-entry remap table in InitializeConversions. Example:
        /// SIG_MBS_ME_ALL_W_MODE_IC_SETBACK uses conversion 9, which selects table 7 and maps 1 to
        /// 7, the Setback value in the non-V4 IC mode text.
        /// </summary>
        public const int SIG_MBS_ME_ALL_W_MODE_IC_AUTO = 4;
        public const int SIG_MBS_ME_ALL_W_MODE_IC_HEAT = 5;
        public const int SIG_MBS_ME_ALL_W_MODE_IC_DRY = 6;
        public const int SIG_MBS_ME_ALL_W_MODE_IC_FAN = 7;
        public const int SIG_MBS_ME_ALL_W_MODE_IC_COOL = 8;
        public const int SIG_MBS_ME_ALL_W_MODE_IC_SETBACK = 9;
        /// <summary>
        /// The three LC mode commands use conversions 2, 3 and 4, which map 1 to 0, 1 and 2.
        /// Example: SIG_MBS_ME_ALL_W_MODE_LC_BYPASS ends on 2, the Bypass value in the per-group LC
        /// mode text.
        /// </summary>
        public const int SIG_MBS_ME_ALL_W_MODE_LC_LCAUTO = 10;
        public const int SIG_MBS_ME_ALL_W_MODE_LC_HEATREC = 11;
        public const int SIG_MBS_ME_ALL_W_MODE_LC_BYPASS = 12;
        /// <summary>
        /// The IC fan commands use conversions 2, 3, 5, 4 and 6 in this order, mapping 1 to 0, 1,
        /// 3, 2 and 4. MID1 therefore lands on 3 and MID2 on 2, matching the four-speed IC text,
        /// where Mid2 is 2 and Mid1 is 3.
        /// </summary>
        public const int SIG_MBS_ME_ALL_W_FS_IC_AUTO = 13;
        public const int SIG_MBS_ME_ALL_W_FS_IC_LOW = 14;
        public const int SIG_MBS_ME_ALL_W_FS_IC_MID1 = 15;
        public const int SIG_MBS_ME_ALL_W_FS_IC_MID2 = 16;
        public const int SIG_MBS_ME_ALL_W_FS_IC_HIGH = 17;
        /// <summary>
        /// The LC fan commands use conversions 3, 5, 4 and 6, which gives Low 1, Mid1 3, Mid2 2 and
        /// High 4. These are the same values as the four-speed LC text, which has no Auto entry.
        /// </summary>
        public const int SIG_MBS_ME_ALL_W_FS_LC_LOW = 18;
        public const int SIG_MBS_ME_ALL_W_FS_LC_HIGH = 19;
        /// <summary>
        /// The seven vane commands use conversions 2..8, which map 1 to 0..6 in order. These match
        /// the non-V4 vane text, from 0-Auto through 6-Swing.
        /// </summary>
        public const int SIG_MBS_ME_ALL_W_VANES_AUTO = 20;
        public const int SIG_MBS_ME_ALL_W_VANES_HORIZ = 21;
        public const int SIG_MBS_ME_ALL_W_VANES_POS2 = 22;
        public const int SIG_MBS_ME_ALL_W_VANES_POS3 = 23;
        public const int SIG_MBS_ME_ALL_W_VANES_POS4 = 24;
        public const int SIG_MBS_ME_ALL_W_VANES_VERT = 25;
        public const int SIG_MBS_ME_ALL_W_VANES_SWING = 26;
        public const int SIG_MBS_ME_ALL_W_SETPOINT = 27;
        /// <summary>
        /// These two are numbered after SIG_MBS_ME_ALL_W_SETPOINT but are emitted between FS_LC_LOW
        /// and FS_LC_HIGH in CreateThisControllerSignals, so row order and register order differ.
        /// In FIXED mode on controller 0, the row after FS_LC_LOW (register 18) is FS_LC_MID1 at
        /// register 28.
        /// </summary>
        public const int SIG_MBS_ME_ALL_W_FS_LC_MID1 = 28;
        public const int SIG_MBS_ME_ALL_W_FS_LC_MID2 = 29;

        /// <summary>
        /// Per-group signal indexes. They are used as the switch keys for descriptions, allowed
        /// values and setpoint slots. The numeric values also appear as counts elsewhere:
        /// SIG_MBS_ME_AUTOMAX (30) is the number of controller signals, and SIG_MBS_ME_FANSPEED_V4
        /// (50) is the number of groups per controller.
        /// </summary>
        public const int SIG_MBS_ME_ONOFF = 0;
        /// <summary>
        /// A group gets only one of OPMODE_IC, OPMODE_LOSS and OPMODE_ATW, chosen by group type.
        /// Outside V4 all three use address slot 1 in GetAddressFromSignal. In V4 mode they are
        /// replaced by the _V4 variants, which use slot 2.
        /// </summary>
        public const int SIG_MBS_ME_OPMODE_IC = 1;
        public const int SIG_MBS_ME_OPMODE_LOSS = 2;
        public const int SIG_MBS_ME_OPMODE_ATW = 3;
        public const int SIG_MBS_ME_FANSPEED_IC = 4;
        public const int SIG_MBS_ME_FANSPEED_LOSS = 5;
        public const int SIG_MBS_ME_VANEPOS = 6;
        public const int SIG_MBS_ME_SETPOINT_FU = 7;
        /// <summary>
        /// IC and FU groups get SETPOINT_FU, and BU, WH and CEH groups get SETPOINT_OTHER. Both use
        /// address slot 4 in FIXED mode and slot 3 in V4 mode, and share one description. Only
        /// their allowed-value texts differ.
        /// </summary>
        public const int SIG_MBS_ME_SETPOINT_OTHER = 8;
        public const int SIG_MBS_ME_AMBTEMP = 9;
        public const int SIG_MBS_ME_OPSTATUS_LOSS = 10;
        /// <summary>
        /// The two operation-time rows report one quantity in two parts. OPTIME_X100 is described
        /// in hundreds of hours with range [0..9999], and OPTIME_100 as the part under one hundred
        /// with range [0..99].
        /// </summary>
        public const int SIG_MBS_ME_OPTIME_X100 = 11;
        public const int SIG_MBS_ME_OPTIME_100 = 12;
        public const int SIG_MBS_ME_ERRORSTATUS = 13;
        public const int SIG_MBS_ME_ERRORCODE = 14;
        public const int SIG_MBS_ME_ERRORRESET = 15;
        public const int SIG_MBS_ME_MODEL = 16;
        /// <summary>
        /// Indexes 17..23 are the local-panel permission rows, and every one of them has the
        /// allowed text [0-Allow, 1-Not allow]. AIRDIRITEM, FANSPEEDITEM and TIMERITEM exist only
        /// on AE_200 or EB_50GU controllers in NEW_MODEL compatibility.
        /// </summary>
        public const int SIG_MBS_ME_DRIVEITEM = 17;
        public const int SIG_MBS_ME_MODEITEM = 18;
        public const int SIG_MBS_ME_SETTEMPITEM = 19;
        public const int SIG_MBS_ME_FILTERITEM = 20;
        public const int SIG_MBS_ME_AIRDIRITEM = 21;
        public const int SIG_MBS_ME_FANSPEEDITEM = 22;
        public const int SIG_MBS_ME_TIMERITEM = 23;
        public const int SIG_MBS_ME_SETBACKCTRL = 24;
        /// <summary>
        /// The six setpoint-limit rows COOLMIN..AUTOMAX are generated only for IC and FU groups.
        /// Like the setpoint, their Modbus side uses conversion 0 with the inverted flag set, in
        /// every address mode.
        /// </summary>
        public const int SIG_MBS_ME_COOLMIN = 25;
        public const int SIG_MBS_ME_COOLMAX = 26;
        public const int SIG_MBS_ME_HEATMIN = 27;
        public const int SIG_MBS_ME_HEATMAX = 28;
        public const int SIG_MBS_ME_AUTOMIN = 29;
        public const int SIG_MBS_ME_AUTOMAX = 30;
        /// <summary>
        /// Each SETTEMPn has an _ATW twin for BU, WH and CEH groups, and a group gets at most one
        /// of each pair. Both members therefore share one FIXED-mode slot (27..31), while the V4
        /// table gives each its own slot.
        /// </summary>
        public const int SIG_MBS_ME_SETTEMP1 = 31;
        public const int SIG_MBS_ME_SETTEMP1_ATW = 32;
        public const int SIG_MBS_ME_SETTEMP2 = 33;
        public const int SIG_MBS_ME_SETTEMP2_ATW = 34;
        public const int SIG_MBS_ME_SETTEMP3 = 35;
        public const int SIG_MBS_ME_SETTEMP3_ATW = 36;
        public const int SIG_MBS_ME_SETTEMP4 = 37;
        public const int SIG_MBS_ME_SETTEMP4_ATW = 38;
        public const int SIG_MBS_ME_SETTEMP5 = 39;
        public const int SIG_MBS_ME_SETTEMP5_ATW = 40;
        /// <summary>
        /// ROOMHUMIDTY, BRIGHTNESS and OCCUPANCY are generated only for IC or FU groups with Urc
        /// set on AE_200 or EB_50GU. CreateThisControllerSignals also passes ROOMHUMIDTY,
        /// BRIGHTNESS, OUTDOORTEMP and FILTERSIGN as plain numbers to CreateMEObject, so changing
        /// their values also changes those controller-wide rows.
        /// </summary>
        public const int SIG_MBS_ME_ROOMHUMIDTY = 41;
        public const int SIG_MBS_ME_BRIGHTNESS = 42;
        public const int SIG_MBS_ME_OCCUPANCY = 43;
        public const int SIG_MBS_ME_OUTDOORTEMP = 44;
        /// <summary>
        /// FILTERSIGN and FILTERSIGN_TGR are generated for IC, LC and FU groups. FILTERSIGN_TGR is
        /// always the last row of such a group in both the Modbus and the Me block.
        /// </summary>
        public const int SIG_MBS_ME_FILTERSIGN = 45;
        public const int SIG_MBS_ME_FILTERSIGN_TGR = 46;
        /// <summary>
        /// Marks an object with no position in the ordered Me list. PreXBLActions skips such
        /// objects when it remaps indexes.
        /// </summary>
        public const int SIG_MBS_ME_NOINDEX = -1;

        //JalvirixController implies: operation mode, fan speed and vane position changes depending on the addressMode
        public const int SIG_MBS_ME_OPMODE_IC_V4 = 47;
        /// <summary>
        /// Values 47..51 follow the last regular index, 46, so each has its own case in the
        /// description, allowed-value and V4 address switches. SIG_MBS_ME_VANEPOS_V4 (51) also
        /// serves as the first outdoor unit number in CreateErrorSignalsWithParams.
        /// </summary>
        public const int SIG_MBS_ME_OPMODE_LOSS_V4 = 48;
        public const int SIG_MBS_ME_OPMODE_ATW_V4 = 49;
        public const int SIG_MBS_ME_FANSPEED_V4 = 50;
        public const int SIG_MBS_ME_VANEPOS_V4 = 51;

        //ALARM SIGNALS
        public const int SIG_MBS_ME_IU_ERRORCODE = 0;
        /// <summary>
        /// Both alarm indexes are 0, the same value as SIG_MBS_ME_ALL_COMERR and SIG_MBS_ME_ONOFF.
        /// Alarm rows are told apart by their unit number, because GetSignalDescription and
        /// GetAllowedValues test the unit before switching on the signal index.
        /// </summary>
        public const int SIG_MBS_ME_OU_ERRORCODE = 0;

        #region Variables

        /// <summary>
        /// Assigned only by InitializeExternalComms and then handed to the Me form in
        /// LoadExternalConfigOptions. Until that happens it keeps its default null.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// The Modbus half of each row. Besides MbsObjects, it holds the address mode, register
        /// base and setpoint scale that the generators below read when they build descriptions,
        /// conversions and addresses.
        /// </summary>
        public InternalMbs mInternal { get; set; }
        // External
        public ExternalME mExternal { get; set; }

        /// <summary>
        /// Most handlers here raise these events with "" as the sender. UpdateThisSignalGridView
        /// gets the CellModificationModel instead, and UpdateColumnNameGridView gets the address
        /// column index.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler StopUpdateSignalsGridView;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler UpdateColumnNameGridView;

        #endregion

        #region Public Methods

        /// <summary>
        /// The register limit passed to InternalMbs is 30000. Alarm addresses reach
        /// (g50+1)*1000+20000+unit, which keeps them under that limit for the controller counts the
        /// licences allow. OemCodes gets a single entry, 0.
        /// </summary>
        public JalvirixProjectMbsMe(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // Holds user-set addresses and enable flags keyed by signal, group and controller. It
            // starts empty here and is replaced by a new empty store whenever FIXED or V4_COMP
            // regeneration runs.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalMbs(false, initializeForm, 30000, false);
            // The three subscriptions forward the Modbus side's full refresh, single-cell refresh
            // and register auto-enumeration requests to the project's own events.
            mInternal.UpdateSignalsGridViewInternal += new EventHandler(UpdateSignals);
            mInternal.UpdateObjectInDataGridView += new EventHandler(UpdateThisSignal);
            mInternal.AutoEnumRegistersHandler += new EventHandler(AutoEnumRegistersHandler);
            // No event of mExternal is wired here. The Me form's events are connected in
            // LoadExternalForm instead.
            mExternal = new ExternalME(initializeForm);
            OemCodes.Add(0);
        }

        public override AppId ApplicationID { get { return AppId.ME_AC_MBS; } }
        /// <summary>
        /// Both the S700 project option and the wiring diagram are always available for this
        /// project type.
        /// </summary>
        public override bool HasS700ProjectAvailable
        {
            get { return true; }
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// XML parsing and writing, and XBL node creation below, are passed one-to-one to each
        /// protocol. The project adds no nodes of its own.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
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
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Builds the enabled-only lists used for XBL export. The steps run in this order: filter,
        /// sort by register, re-point Me indexes, build conversions, then replace ExternalID with
        /// the packed Me id. Each step reads what the step before it wrote.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            // messageError is cleared first, so it is empty whenever the method returns true.
            messageError = "";
            try
            {

                //Filter Enabled MbsObjects
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledMEObjects = new List<MeObject>();
                // i indexes both MbsObjects and MeObjects, so the Me object added below is the
                // partner of the Modbus row shown in the same grid row.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled)
                    {
                        // A new MbsObject is built from the row, so the ExternalID written next
                        // lands on the export object and not on the object in MbsObjects that the
                        // grid shows.
                        MbsObject tmpObject = new MbsObject(mInternal.MbsObjects[i]);
                        // Until the remap below, ExternalID holds the object's position in the
                        // unsorted enabled list. For example, the third enabled row gets 2. After
                        // sorting, this is the only link back to its Me partner.
                        tmpObject.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(tmpObject);
                        // The Me entry is the same reference that MeObjects holds. The remap loop
                        // below replaces slots with new MeObject instances rather than editing
                        // this one.
                        mExternal.EnabledMEObjects.Add(mExternal.MeObjects[i]);
                    }
                }
                // OrderBy is a stable sort. Sorting by Bit and then by Address leaves the list
                // ordered by Address, with Bit breaking ties among objects that share a register.
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                // Example: enabled objects with (Address, Bit) of (10,3), (5,0) and (10,1) come
                // out as (5,0), (10,1), (10,3).
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                //Update index Me after ordering
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // Example: if the third enabled row (ExternalID 2) sorts to position 0,
                    // EnabledMEObjects[2] receives ExternalID 0 while staying at slot 2.
                    int beforePosition = mInternal.EnabledMbsObjects[i].ExternalID;
                    // Each Me object is rewritten in place at its old slot. Only its ExternalID
                    // changes, to the sorted position i, so the Me list itself keeps the unsorted
                    // order.
                    if (beforePosition != SIG_MBS_ME_NOINDEX)
                    {
                        MeObject tmpObject = new MeObject(mExternal.EnabledMEObjects[beforePosition]);
                        tmpObject.ExternalID = (short)i;
                        mExternal.EnabledMEObjects[beforePosition] = tmpObject;
                    }
                }

                //Create conversions tables
                CreateConversionsTable();

                //Update G50 errors
                mExternal.UpdateG50CommError();

                //Update signals with conversion index access
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // Third pass over EnabledMbsObjects in sorted order. Each Modbus export object
                    // receives the packed id of the Me partner it was paired with before sorting.
                    MbsObject tmpObject = new MbsObject(mInternal.EnabledMbsObjects[i]);
                    // tmpObject.ExternalID is still the pre-sort position at this point, so it
                    // indexes EnabledMEObjects correctly. The next line overwrites it with the
                    // value the XBL writer expects.
                    MeObject tmpObjectMe = new MeObject(mExternal.EnabledMEObjects[tmpObject.ExternalID]);
                    tmpObject.ExternalID = JalvirixMe.ConstructMEExternalID(tmpObjectMe);

                    // Slot i is replaced, which keeps the sorted order. The stored object differs
                    // from the sorted one only in ExternalID.
                    mInternal.EnabledMbsObjects[i] = tmpObject;
                }
            }
            catch (Exception ex)
            {
                // An exception here can leave the enabled lists partly rewritten. The caller only
                // sees false and the fixed resource message.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resets ActiveConversions to a new empty list, shares mRemappings as ActiveMappings, and
        /// lets each protocol add its conversions from mFilters and mOperations. The Modbus side is
        /// called first, then the Me side, and both write into the same list.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // ActiveMappings is assigned the mRemappings list itself, not a copy. Editing one
                // changes the other.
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
        /// Nothing runs after export. The method always succeeds with an empty message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// Modbus objects are checked first, and the Me check runs only if they pass. messageError
        /// therefore holds the message from the first side that failed.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError))
            {
                if (mExternal.CheckObjectsAfterXblActions(out messageError))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// XBL parameters are not read back into the project, and the method always reports
        /// success.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// License codes: 50 allows one controller and 100 allows two, both with 50 groups. An
        /// unknown number falls back to one controller. A value that is not a number, or is -1,
        /// allows two. The object limit is 10000 in every case.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int lic_value;
            if (Int32.TryParse(appLicense, out lic_value) && lic_value != -1)
            {
                switch (lic_value)
                {
                    case 50:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = 50;
                        break;
                    case 100:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxControllers = 2;
                        mExternal.MaxGroups = 50;
                        break;
                    default:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = 50;
                        break;
                }
            }
            else
            {
                mInternal.MaxObjects = 10000;
                mExternal.MaxObjects = 10000;
                mExternal.MaxControllers = 2;
                mExternal.MaxGroups = 50;
            }
        }

        /// <summary>
        /// The highest licence code this project recognises. It equals the two-controller case in
        /// UpdateProjectLicense.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 100;
        }

        /// <summary>
        /// Counts only rows enabled on both sides: the Modbus object is enabled and its Me device
        /// is enabled. This count is what the licence check compares against.
        /// </summary>
        public override int GetActiveSignals()
        {
            int signalsCount = 0;
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled)
                {
                    // MeObjects[i] is read for every enabled Modbus row, so MeObjects must be at
                    // least as long as MbsObjects or this line throws.
                    if (mExternal.IsEnabledDevice(mExternal.MeObjects[i]))
                    {
                        signalsCount++;
                    }
                }
            }
            return signalsCount;
        }

        /// <summary>
        /// Every branch of UpdateProjectLicense sets MaxObjects to 10000, so after a licence update
        /// this returns 10000.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// If the string does not parse, TryParse leaves 0, which falls to the default "-". So text
        /// input and -1 both produce "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            int lic_value;
            Int32.TryParse(appLicense, out lic_value);
            if (lic_value != -1)
            {
                switch (lic_value)
                {
                    case 50:
                        return "Controller 1: 50 Groups";
                    case 100:
                        return "Controller 1/2: 50 Groups";
                    default:
                        return "-";
                }
            }
            else
                return "-";
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Forwards a refresh request from the Modbus protocol and replaces the sender with an
        /// empty string. UpdateSignalsWithReadMode also calls this directly, with a null sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The internal protocol raises this event with the edited cell model as sender, not
            // the protocol object.
            CellModificationModel cellMod = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellMod, e);
        }

        /// <summary>
        /// Passes the original sender and arguments through unchanged, unlike the other forwarders
        /// here.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        #endregion

        #region Signals Tab Methods

        /// <summary>
        /// Descriptions, sizes, format, bit, access and the Me identity columns are generated from
        /// the controller setup, so the user can never edit them. The register address is editable
        /// only in CUSTOM address mode, because the FIXED and V4 modes compute it.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {

            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM)
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = false;
            else
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = true;

            // Me columns come after all Modbus columns in the grid, so their cell index is offset
            // by mInternal.ColumnsCount.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_GROUP].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_CONTROLLER].ReadOnly = true;

            return dataGridViewRow;
        }

        #region Table Population

        /// <summary>
        /// Populate Signals Tab
        /// </summary> 
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Rows are built in MbsObjects order, so grid row i shows the pair at list position i.
            List<DataGridViewRow> rowsGenerated = new List<DataGridViewRow>();

            try
            {
                //Populate Jalvirix Objects Values
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    mInternal.PopulateRow(ref row, i);
                    // Internal cells must be added before external ones so that column positions
                    // match the offsets used by CheckThisRowSpecific and UpdateObjectsFromRowInfo.
                    mExternal.PopulateRow(ref row, i);
                    // Conversion cells are appended only when ConversionsEnabled is true. When
                    // they are added, they come after every Me cell of the row.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }
                    // Every cell takes the row's back colour from GetRowBackColor: the general
                    // colour, the virtual colour, or a shade by group parity.
                    Color baseColor = GetRowBackColor(i);
                    foreach (DataGridViewCell dataGridViewCell in row.Cells)
                    {
                        dataGridViewCell.Style.BackColor = baseColor;
                    }

                    rowsGenerated.Add(row);

                    // Visibility and read-only flags are applied after the back colour so that
                    // CheckThisRowSpecific has the final cell set. Those flags are set on the row
                    // after it is already in the result list.
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1);
                }
            }
            catch (Exception ex)
            {
                // On any failure rows is null and no partial list is returned. The message
                // includes the exception text.
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = rowsGenerated;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Appends two cells to the row: a text summary of the filters and operations stored on
        /// both partners, and a button cell that opens the conversion dialog. The button's handler
        /// finds its row at click time from the grid's first selected cell, not from the i captured
        /// here.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell cellFiltersOperations = new DataGridViewTextBoxCell();
            cellFiltersOperations.Value = "";

            DataGridViewTextButtonCell cellEnabledFilterOperation = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (object o, TextButton.TextButtonEventArgs e) =>
                {
                    // o is the editing control, and its grandparent is cast to the DataGridView. A
                    // different parent chain makes this cast throw.
                    Control control = (Control)o;
                    DataGridViewCell dataCell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                    // Cell 0 holds the 1-based config id. Subtracting 1 gives the index into both
                    // MbsObjects and MeObjects.
                    int configID = Convert.ToInt32(dataCell.OwningRow.Cells[0].Value) - 1;
                    // The summary text cell sits directly left of the button cell.
                    // PopulateExtraParameters adds them in that order.
                    DataGridViewCell nextDataCellFiltersOperations = ((DataGridView)control.Parent.Parent).Rows[dataCell.RowIndex].Cells[dataCell.ColumnIndex - 1];

                    // Both partners are wrapped, so one dialog shows and edits the Modbus and Me
                    // conversions together.
                    ConversionObject userConfigConversionsInternal = new ConversionObject(mInternal.MbsObjects[configID]);
                    ConversionObject userConfigConversionsExternal = new ConversionObject(mExternal.MeObjects[configID]);

                    // The using block disposes the dialog when it ends, whether or not the results
                    // were saved.
                    using (var f = new frmSelectConversion(mFilters, mOperations, userConfigConversionsInternal, userConfigConversionsExternal, Internal_Protocol.MBS, External_Protocol.ME))
                    {
                        f.StartPosition = FormStartPosition.CenterParent;
                        f.ShowDialog();

                        // A cancelled dialog changes neither the model nor the cells, but
                        // e.Handled is still set below.
                        if (f.SaveResults)
                        {
                            // Only the conversion lists are replaced. Both sides are written back
                            // before the summary is rebuilt, so the grid and the model agree.
                            mInternal.MbsObjects[configID] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[configID], f.InternalObject);
                            mExternal.MeObjects[configID] = JalvirixConversion.ReplaceConversions(mExternal.MeObjects[configID], f.ExternalObject);

                            if (f.InternalObject.FilterIDs.Count != 0 ||
                                f.InternalObject.OperationIDs.Count != 0 ||
                                f.ExternalObject.FilterIDs.Count != 0 ||
                                f.ExternalObject.OperationIDs.Count != 0)
                            {
                                nextDataCellFiltersOperations.Value = JalvirixConversion.CreateStringFromConversions(f.InternalObject.FilterIDs, f.InternalObject.OperationIDs, f.ExternalObject.FilterIDs, f.ExternalObject.OperationIDs);
                                // Setting e.Text changes the button caption to "enabled" as soon
                                // as any filter or operation exists on either side.
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                nextDataCellFiltersOperations.Value = "";
                                e.Text = "-";
                            }

                            // The need-save event fires only after a saved dialog.
                            UpdateNeedSave("", e);
                        }
                    }
                    e.Handled = true;
                    return;
                }
            };

            // The initial cell texts come from conversions already stored on either partner, using
            // the same test the handler applies after editing.
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 ||
                mInternal.MbsObjects[i].OperationIDs.Count != 0 ||
                mExternal.MeObjects[i].FilterIDs.Count != 0 ||
                mExternal.MeObjects[i].OperationIDs.Count != 0)
            {
                cellFiltersOperations.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs, mExternal.MeObjects[i].FilterIDs, mExternal.MeObjects[i].OperationIDs);
                cellEnabledFilterOperation.Value = Properties.Resources.text_enabled;
            }
            else
            {
                cellEnabledFilterOperation.Value = "-";
            }
            row.Cells.Add(cellFiltersOperations);
            row.Cells.Add(cellEnabledFilterOperation);

            // Virtual rows keep the summary visible but block editing of conversions.
            if (mInternal.MbsObjects[i].IsVirtual)
                cellEnabledFilterOperation.ReadOnly = true;
        }
        #endregion
        #endregion


        #region Save Signal

        /// <summary>
        /// Saves an edited grid row into both models. The target pair is found from the 1-based
        /// config id in cell 0, minus 1.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tmpInternalDataRow = new DataGridViewRow();
            // The grid row is split at GetInternalCols().Count. The first part is saved into the
            // Modbus object and the rest into the Me object at the same index.
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Cells are cloned and their values copied, because a cell can belong to only one
                // row.
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                tmpInternalDataRow.Cells.Add(cell);
            }
            mInternal.SaveThisRow(tmpInternalDataRow, idxConfig);

            tmpInternalDataRow = new DataGridViewRow();
            // Me cells start right after the Modbus cells. The loop stops at the internal plus
            // external column count, so cells after the Me columns are not saved here.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count+mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                tmpInternalDataRow.Cells.Add(cell);
            }
            mExternal.SaveThisRow(tmpInternalDataRow, idxConfig);

            // Runs after both saves so the stored entry captures the new address and enable flag.
            // This is what lets the values survive a signal rebuild.
            StoreUserAddress(idxConfig);
        }
        /// <summary>
        /// Records the user's address and enable state, keyed by signal, group and controller. The
        /// outdoor unit index is always -1 here. The custom flag tells AddressesStorer whether the
        /// address was typed by the user.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            // The three key values come from the Me partner. CreateMEMBSObject and
            // GetAddressFromSignal query AddressesStorer with signal, group and controller too,
            // and pass -1 in the outdoor slot for group rows.
            HvacCharacter character = new HvacCharacter
            {
                Signal = mExternal.MeObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.MeObjects[idxConfig].GroupID,
                OuIndex = -1,
                PortIndex = mExternal.MeObjects[idxConfig].G50ID
            };
            // The address is stored as text. GetAddressFromSignal converts it back with
            // Convert.ToInt32 when CUSTOM mode rebuilds the row.
            AddressesStorer.AddItem(character,
                mInternal.MbsObjects[idxConfig].Address.ToString(),
                mInternal.MbsObjects[idxConfig].IsEnabled,
                mInternal.AddressMode == MbsAddressMode.CUSTOM);
        }

        /// <summary>
        /// Removes the paired rows, then renumbers every Modbus object so ConfigID and ExternalID
        /// equal the list position again. Callers that delete several rows go in descending
        /// ConfigID order, so the ids they still hold stay valid.
        /// </summary>
        public override void DeleteObject(int index)
        {
            // Both lists lose the same position, so the rows after it stay correctly paired.
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.MeObjects.RemoveAt(index);
            // Example: removing index 3 from ten rows renumbers the former rows 4..9 to ConfigID
            // 3..8, and ExternalID takes the same value.
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                mInternal.MbsObjects[i].ConfigID = (short)i;
                mInternal.MbsObjects[i].ExternalID = (short)i;
            }
            // The Me side renumbers its own ConfigIDs through mExternal.
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Users cannot delete rows. Rows only appear or vanish through the controller and group
        /// handlers, which call DeleteObject directly.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        /// <summary>
        /// Controller-wide rows are created with isVirtual true, so they count as virtual here.
        /// Alarm rows and group rows are created with it false.
        /// </summary>
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.MbsObjects[index].IsVirtual)
                return true;

            return false;
        }

        /// <summary>
        /// General (controller-wide) rows and virtual rows get fixed colours. All other rows
        /// alternate by group parity, so neighbouring groups are shaded differently. For example,
        /// groups 0 and 2 share one shade and group 1 gets the other.
        /// </summary>
        public override Color GetRowBackColor(int objectIndex)
        {
            if (IsGeneralRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_GENERAL;
            }
            else if (IsVirtualRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_VIRTUAL;
            }
            else
            {
                return GetColorTemplate(mExternal.MeObjects[objectIndex].GroupID);
            }
        }

        /// <summary>
        /// Only parity matters: groups 0, 2 and 4 get one shade, and groups 1, 3 and 5 get the
        /// other. For a negative id C# gives a negative remainder, so -1 would take the second
        /// shade.
        /// </summary>
        private Color GetColorTemplate(int groupID)
        {
            if (groupID % 2 == 0)
            {
                return JalvirixColors.GetBaseColor(5, false);
            }
            else
            {
                return JalvirixColors.GetBaseColor(5, true);
            }
        }

        /// <summary>
        /// Only the Me device's enabled state greys the text. A disabled Modbus object keeps black
        /// text.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MeObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            else
            {
                return Color.Black;
            }
        }

        #endregion

        #region Error Checks

        /// <summary>
        /// Checks run in this order: at least one signal, Modbus params, Me params, licence, then
        /// per-object checks. The first failure returns, so later checks never run on a project
        /// that failed an earlier one.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP,
            out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // The outputs start empty. showWarning is never set to true by this project.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!mInternal.CheckMBSParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.MB.Internal.Resources.error_params;
                return false;
            }
            if (!CheckMEParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.ME.Resources.error_maxGroup;
                return false;
            }

            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            errorMessage = CheckObjects(ref firstError);
            // CheckObjects reports errors through firstError. Its returned string is only shown as
            // the message.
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

        /// <summary>
        /// Both protocols re-resolve their stored conversion references against the current filter
        /// and operation lists, the Modbus side first.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #endregion

        #region Selector Form

        /// <summary>
        /// Wires the Modbus form's events to this project and fixes which options the user may
        /// change. Address mode and setpoint scale stay editable; byte order, update mode, register
        /// base and slave address mode are locked.
        /// </summary>
        public override System.Windows.Forms.Form LoadInternalForm()
        {
            frmInternalMBS frmInternal = (frmInternalMBS)GetInternalForm();
            frmInternal.UpdateInfo += new EventHandler(UpdateInfoInternal);
            frmInternal.AddressModeChanged += new EventHandler(AddressModeChanged);
            frmInternal.TempSetpointChanged += new EventHandler(TempSetpointChanged);
            frmInternal.SetByteOrderEnabled(false);
            frmInternal.SetUpdateModeEnabled(false);
            frmInternal.SetAddressModeEnabled(true, true);
            frmInternal.SetRegisterBaseEnabled(false);
            frmInternal.SetTempSetpointEnabled(true);
            frmInternal.SetSlaveAddressModeEnabled(false);
            // TempSetpointEnabled must be true for the x1 setpoint branches in
            // CreateThisControllerSignals, CreateSignalsWithParams and GetSignalDescription to
            // apply. With it false, every setpoint row takes conversion 0 and the x10 label.
            mInternal.TempSetpointEnabled = true;
            // V4_COMP registers are 1-based and every other mode is 0-based. AddressModeChanged
            // applies the same rule, so the setting stays correct whichever path sets the mode.
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
                mInternal.RegisterBase = ModbusBase.BASE_0;
            else
                mInternal.RegisterBase = ModbusBase.BASE_1;
            return frmInternal;
        }

        public override System.Windows.Forms.Form LoadExternalForm()
        {
            // Connects the Me form's controller and group events. Each handler writes a copy of
            // the sender into mExternal.G50List before touching rows, because the generators read
            // group settings from that list.
            frmExternalMe frmExternal = (frmExternalMe)GetExternalForm();
            frmExternal.UpdateInfo += new EventHandler(UpdateInfoExternal);
            frmExternal.ModifyControllerNoUpdate += new EventHandler(ModifyControllerNoUpdate);
            frmExternal.EnableGroup += new EventHandler(EnableGroup);
            frmExternal.ModifyGroupUpdate += new EventHandler(ModifyGroupUpdate);
            frmExternal.ModifyController += new EventHandler(ModifyController);
            frmExternal.StopUpdate += new EventHandler<MyEventArgs>(StopUpdate);
            // The form is embedded as a child control that fills its host, instead of opening as a
            // top-level window.
            frmExternal.TopLevel = false;
            frmExternal.AutoScroll = true;
            frmExternal.Dock = DockStyle.Fill;
            // The alarm-signal option is offered on the Me form, and the consumption option is
            // not.
            frmExternal.SetAddErrorSignalsEnabled(true);
            frmExternal.SetConsumptionEnabled(false);
            return frmExternal;
        }
        #endregion

        #region Check Project

        /// <summary>
        /// No Me-side parameter rule is enforced here, so the check always passes.
        /// </summary>
        private bool CheckMEParams()
        {
            return true;
        }

        private string CheckObjects(ref int firstError)
        {

            // Only objects enabled in the grid are checked.
            List<MbsObject> olst = mInternal.MbsObjects.Where(x => x.IsEnabled && IsEnabledObject(x.ConfigID)).ToList();
            // IsEnabledObject returns true for every id in this class, so the filter above keeps
            // exactly the rows whose Modbus IsEnabled flag is set.
            string error = mInternal.CheckProjectObjects(olst, ref firstError);
            if (error != "0")
            {
                return error;
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Builds the same enabled lists as PreXBLActions, without sorting, only so both licence
        /// checks can count them. They are cleared on success. On failure they stay filled and the
        /// method returns early.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledMEObjects = new List<MeObject>();
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled)
                {
                    if (mExternal.IsEnabledDevice(mExternal.MeObjects[i]))
                    {
                        // Unlike PreXBLActions, this also requires the Me device to be enabled.
                        // GetActiveSignals uses the same rule, so the licence count matches the
                        // displayed count.
                        mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]) { ExternalID = (short)mInternal.EnabledMbsObjects.Count });
                        mExternal.EnabledMEObjects.Add(mExternal.MeObjects[i]);
                    }
                }
            }

            // Modbus limits are checked first, and the Me check runs only if they pass. The
            // message from the first failing side is returned.
            if (!mInternal.CheckLicense(out errorMessage))
                return false;
            if (!mExternal.CheckLicense(out errorMessage))
                return false;

            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledMEObjects.Clear();
            errorMessage = "";
            return true;
        }

        #endregion

        #region Parse UDP
        /// <summary>
        /// Routes one change-of-value line to the protocol that produced it and fills id and value
        /// by reference. Only the Modbus parser receives stringValue; the Me parser gets false as
        /// its last argument.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Removes up to two trailing line-end characters, so "…\r\n" becomes clean. Any
                // third one would remain.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                // A leading "0" marks a value from the internal (Modbus) side. Every other prefix
                // is treated as Me.
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, false);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // On a parse failure, id -1 and value -1 tell the caller to ignore the line.
                id = -1;
                value = -1;
            }
        }

        #endregion

        #region Build CoV Strings

        #region To Unit
        /// <summary>
        /// Any exception is logged and turned into an empty string, so callers must treat "" as
        /// nothing to send.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string lineTU = "";
            try
            {
                // Column 1 is the Modbus value column. Any other column index is sent to the Me
                // side.
                if (columnIndex == 1)
                {
                    lineTU = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    lineTU = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return lineTU;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Uses the same column rule as CreateUpdateValueLine: column 1 asks the Modbus side, and
        /// any other column asks the Me side. Errors give an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string lineTU;
                if (columnIndex == 1)
                {
                    lineTU = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    lineTU = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return lineTU;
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
                // The array order is fixed: Modbus request first, then Me.
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                // On failure both entries are empty strings, which keeps the two-element shape
                // that callers index into.
                string[] _lineTU = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return _lineTU;
            }
        }

        #endregion
        #endregion

        #region Internal Events
        /// <summary>
        /// mInternal applies the form change and sets three flags for the follow-up work it needs.
        /// The project then raises save, grid refresh and column rename, in that order.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needSave = false;
            bool updateGrid = false;
            bool updateAddress = false;
            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref updateGrid, ref updateAddress);

            if (needSave)
            {
                // The save event keeps the form's sender, unlike the grid refresh below.
                UpdateNeedSave(sender, e);
            }
            if (updateGrid)
            {
                UpdateSignalsGridView("", e);
            }

            if (updateAddress)
            {
                // The address column header shows the register base, so it is renamed whenever the
                // base changes.
                UpdateColumnNameGridView(mInternal.COL_ADDRESS, new MyEventArgs() { Args = mInternal.GetNameColumnByBase() });
            }
        }

        /// <summary>
        /// The sender is the new MbsAddressMode, not a control. The register base follows the mode:
        /// 1 for V4_COMP and 0 otherwise.
        /// </summary>
        private void AddressModeChanged(object sender, EventArgs e)
        {
            // The cast throws if the form sends anything other than an MbsAddressMode.
            MbsAddressMode addressMode = (MbsAddressMode)sender;
            mInternal.AddressMode = addressMode;
            if(addressMode == MbsAddressMode.V4_COMP)
            {
                mInternal.RegisterBase = ModbusBase.BASE_1;
            }
            else
            {
                mInternal.RegisterBase = ModbusBase.BASE_0;
            }
            // Rebuilds the rows because addresses, descriptions and the set of signals all depend
            // on the mode.
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        private void TempSetpointChanged(object sender, EventArgs e)
        {
            // The setpoint scale decides whether setpoint signals carry the x10 conversion, so the
            // signals are rebuilt.
            mInternal.TempSetpoint = (MbsTempSetpoint)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        private void UpdateSignalsWithReadMode()
        {
            // In FIXED and V4_COMP, stored user addresses are discarded and every controller is
            // regenerated. In CUSTOM the current rows and typed addresses are kept.
            switch (mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                case MbsAddressMode.V4_COMP:
                    // A new empty store drops every saved address and enable flag, so
                    // GetActiveFromUnit and GetAddressFromSignal find no saved entries while the
                    // rows are regenerated.
                    AddressesStorer = new StoredHvacAddresses();
                    InitializeControllers();
                    break;
            }
            // The refresh runs in every mode. In CUSTOM mode it only redraws the rows that already
            // exist.
            UpdateSignals(null, new EventArgs());
        }

        #endregion

        #region External Events

        /// <summary>
        /// Applies an Me form change through mExternal. Rows are not rebuilt; a save is requested
        /// only when mExternal reports one is needed.
        /// </summary>
        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool needSave = false;
            mExternal.UpdateInfoExternal(sender, e, ref needSave);

            if (needSave)
                UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Args carries three values: controller index, 0-based group index, and whether to
        /// refresh. Groups are passed 1-based to the create/delete helpers, which treat 0 as
        /// "none".
        /// </summary>
        private void EnableGroup(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            int selectedController = (int)args.Args[0];
            int selectedGroup = (int)args.Args[1];
            bool updateInfo = (bool)args.Args[2];
            // A copy of the controller from the form replaces the stored one before any row work,
            // because CreateGroupSignals and GetAllowedValues read group settings from
            // mExternal.G50List.
            MeController meG50 = new MeController((MeController)sender);
            mExternal.G50List[selectedController] = meG50;
            // The enabled flag tested here is the one the form just set on the copied controller.
            if (meG50.Groups[selectedGroup].Enabled)
            {
                // Controller 0's signals go at the top of the list. Signals for any other
                // controller go after everything that exists. CreateControllerSignals does nothing
                // if this controller already has rows.
                int id = selectedController == 0 ? 0 : mExternal.MeObjects.Count;
                CreateControllerSignals(meG50, id);
                // Example: Args[1] of 4 passes 5, which CreateGroupSignals turns back into
                // Groups[4].
                CreateGroupSignals(meG50, selectedController, selectedGroup + 1);
                if (meG50.AddErrorSignals)
                {
                    // Alarm rows are the only ones with a UnitID. They are added once per
                    // controller, only when none exist yet.
                    if (mExternal.MeObjects.Where(x => x.G50ID == meG50.Index && x.UnitID != -1).ToList().Count == 0)
                    {
                        // CreateErrorSignals places the 100 alarm rows after this controller's
                        // current last row, which is the newly created group or a later one.
                        CreateErrorSignals(meG50, selectedController);
                    }
                }
            }
            else
            {
                // Deleting the group first lets DeleteControllerSignals see whether any group is
                // still enabled. If none is, it also removes the controller-wide rows.
                DeleteGroupSignals(meG50, selectedGroup + 1);
                DeleteControllerSignals(meG50);
            }

            // With the flag false, rows change but neither a save nor a grid event is raised.
            if (updateInfo)
            {
                UpdateNeedSave("", e);
                // The save event is raised before the grid refresh.
                UpdateSignalsGridView("", e);
            }
        }

        /// <summary>
        /// A group's rows go right after the last non-alarm row of this controller whose GroupID is
        /// lower. This keeps groups in ascending order. The controller-wide rows (GroupID -1) must
        /// already exist, otherwise First() throws.
        /// </summary>
        private int CalculteIdToInsert(int selectedController, int selectedGroup)
        {
            // ConfigID equals list position because DeleteObject and the sorts keep it so.
            return mExternal.MeObjects.Where(x => x.G50ID == selectedController && x.GroupID < selectedGroup && x.UnitID == -1).OrderByDescending(x => x.ConfigID).ToList().First().ConfigID + 1;
        }

        /// <summary>
        /// Returns the position after this controller's last row, or 0 if the controller has none.
        /// Alarm rows are placed there.
        /// </summary>
        private int CalculteIdToInsert(int selectedController)
        {
            if (!mExternal.MeObjects.Where(x => x.G50ID == selectedController).Any())
                return 0;
            // Example: if controller 1 owns ConfigIDs 100..180, this returns 181, the first
            // position after its last row.
            return mExternal.MeObjects.Where(x => x.G50ID == selectedController).OrderByDescending(x => x.ConfigID).ToList().First().ConfigID + 1;
        }

        /// <summary>
        /// Stores the edited controller without creating or deleting rows and without a grid
        /// refresh. Only a save is requested.
        /// </summary>
        private void ModifyControllerNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            MeController meG50 = new MeController((MeController)sender);
            int selectedController = (int)args.Args[0];
            mExternal.G50List[selectedController] = meG50;
            UpdateNeedSave("", e);
        }

        private void ModifyGroupUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            MeGroup meGroup = new MeGroup((MeGroup)sender);
            int selectedController = (int)args.Args[0];
            int selectedGroup = (int)args.Args[1];
            EventHandler delUpdate = UpdateNeedSave;

            // The group is replaced with a copy from the form. If it is now disabled, only a save
            // is requested and its existing rows are left as they are.
            mExternal.G50List[selectedController].Groups[selectedGroup] = meGroup;
            if (!mExternal.G50List[selectedController].Groups[selectedGroup].Enabled)
            {
                // The group's existing rows stay in place. EnableGroup is the handler that deletes
                // a disabled group's rows.
                delUpdate("", e);
                return;
            }
            // Deletion runs in descending ConfigID order so the renumbering in DeleteObject does
            // not shift rows still waiting to be deleted.
            foreach (MeObject selectedObject in mExternal.MeObjects.Where(x => x.GroupID == selectedGroup && x.G50ID == selectedController).OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(selectedObject.ConfigID);
            }

            // The group is recreated after the last row of any lower-numbered group, using the
            // settings just stored. selectedGroup + 1 is the 1-based number CreateGroupSignals
            // expects.
            CreateGroupSignals(mExternal.G50List[selectedController], selectedController, selectedGroup + 1);
            UpdateSignalsGridView("", e);
            delUpdate("", e);
        }

        /// <summary>
        /// Forwards the Me form's stop request to the grid with an empty sender.
        /// </summary>
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        private void ModifyController(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            MeController meG50 = new MeController((MeController)sender);
            int selectedController = (int)args.Args[0];
            EventHandler delUpdate = UpdateNeedSave;

            // A controller with no enabled group keeps its old rows. Only the stored model is
            // updated.
            mExternal.G50List[selectedController] = meG50;
            bool enabled = false;
            foreach (MeGroup tmpGroup in meG50.Groups)
            {
                if (tmpGroup.Enabled)
                    enabled = true;
            }
            if (!enabled)
            {
                // Returning here leaves all of the controller's earlier rows untouched, alarm rows
                // included.
                delUpdate("", e);
                return;
            }
            // Regenerates the whole controller: deletes every row it owns, including alarms, then
            // re-adds controller rows, each enabled group in order, and alarms if requested.
            foreach (MeObject selectedObject in mExternal.MeObjects.Where(x => x.G50ID == selectedController).OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(selectedObject.ConfigID);
            }
            // Controller 0 is rebuilt at the top of the list. Any other controller is appended
            // after every remaining row, so its rows move to the end even if they were in the
            // middle before.
            int idToAdd;
            if (selectedController == 0)
            {
                idToAdd = 0;
            }
            else
            {
                idToAdd = mExternal.MeObjects.Count;
            }
            // CreateControllerSignals shifts every later row by 30. Rebuilding controller 0 at
            // position 0 therefore pushes the other controllers' rows down without breaking their
            // pairing.
            CreateControllerSignals(meG50, idToAdd);
            // Groups are added in ascending index, and each one lands after the last lower group
            // through CalculteIdToInsert.
            for (int i = 0; i < mExternal.G50List[selectedController].Groups.Count; i++)
            {
                if (mExternal.G50List[selectedController].Groups[i].Enabled)
                    CreateGroupSignals(mExternal.G50List[selectedController], selectedController, i + 1);
            }
            // Alarm rows come last, so CalculteIdToInsert(selectedController) places them after
            // this controller's final group row.
            if (meG50.AddErrorSignals)
            {
                CreateErrorSignals(meG50, selectedController);
            }
            UpdateSignalsGridView("", e);
            delUpdate("", e);
        }
        #endregion

        #region Aux Functions
        private void DeleteControllerSignals(MeController g50)
        {
            // The name is inverted: beenEnabled stays true only when no group is enabled. That is
            // the only case where the controller-wide rows are deleted.
            bool beenEnabled = true;
            foreach (MeGroup grp in g50.Groups)
            {
                if (grp.Enabled)
                    beenEnabled = false;
            }
            if (beenEnabled)
                DeleteThisControllerSignals(g50);
        }
        /// <summary>
        /// Adds the 30 controller-wide rows only if the controller has none. It first shifts every
        /// ConfigID from configIDOffset onward up by 30 to make room, then re-sorts both lists by
        /// ConfigID so list position matches ConfigID again.
        /// </summary>
        public void CreateControllerSignals(MeController g50, int configIDOffset)
        {
            // The test counts every row of this controller, group and alarm rows included. A
            // controller that still has any row gets no new general rows.
            if (mExternal.MeObjects.Where(x => x.G50ID == g50.Index).ToList().Count == 0)
            {
                //increment Index
                int plusSignals = SIG_MBS_ME_AUTOMAX;
                // Example: with offset 0 and 60 existing rows, the existing rows move to ConfigIDs
                // 30..89 and the new general rows fill 0..29 after the sort. For offset 0 the call
                // receives -1.
                mInternal.IncrementIdxConfig(configIDOffset - 1, plusSignals);
                mExternal.IncrementIdxConfig(configIDOffset - 1, plusSignals);

                CreateThisControllerSignals(g50, configIDOffset);
                // The sort by ConfigID puts the new rows at their reserved positions, whatever
                // order they were added in.
                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Deletes every row of the controller, group and alarm rows included, highest ConfigID
        /// first. It is reached only through DeleteControllerSignals, once no group remains
        /// enabled.
        /// </summary>
        private void DeleteThisControllerSignals(MeController g50)
        {
            foreach (MeObject selectedObject in mExternal.MeObjects.Where(x => x.G50ID == g50.Index).OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(selectedObject.ConfigID);
            }
        }

        /// <summary>
        /// Unlike CreateControllerSignals, this does not check whether alarm rows already exist.
        /// EnableGroup checks before calling, and ModifyController and InitializeControllers delete
        /// the controller's rows first.
        /// </summary>
        public void CreateErrorSignals(MeController meG50, int selectedController)
        {
            // Reserves 100 rows per controller: 50 indoor-unit and 50 outdoor-unit alarm codes.
            // This matches the two loops in CreateErrorSignalsWithParams.
            int plusSignals = SIG_MBS_ME_FANSPEED_V4 + SIG_MBS_ME_FANSPEED_V4;

            // Alarm rows start after this controller's current last row, or at 0 if it has none.
            int id = CalculteIdToInsert(selectedController);
            //increment Index
            mInternal.IncrementIdxConfig(id - 1, plusSignals);
            mExternal.IncrementIdxConfig(id - 1, plusSignals);
            CreateErrorSignalsWithParams(meG50, id);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// enabledIndex is the 1-based group number, and 0 means no group. SYS_COMPONENT groups
        /// produce no rows.
        /// </summary>
        public void CreateGroupSignals(MeController meG50, int selectedController, int enabledIndex)
        {
            if (enabledIndex != 0)
            {
                int selectedGroup = enabledIndex - 1;
                // The return comes before any ConfigID shift, so no room is reserved for a group
                // that emits no rows.
                if(meG50.Groups[selectedGroup].Type == MEGroupType.SYS_COMPONENT)
                    return;

                //Calculate Extra Signals
                int plusSignals = GetSignalsToAdd(mExternal.G50List[selectedController], selectedGroup);

                // selectedGroup is the 0-based index here and is compared with GroupID in
                // CalculteIdToInsert, so only lower groups of this controller count as
                // predecessors.
                int id = CalculteIdToInsert(selectedController, selectedGroup);

                //increment Index
                mInternal.IncrementIdxConfig(id - 1, plusSignals);
                mExternal.IncrementIdxConfig(id - 1, plusSignals);
                // The Modbus and Me rows are written starting at id, the first position freed by
                // the shift above.
                CreateSignalsWithParams(meG50.Index, meG50.Model, meG50.Compatibility, meG50.Groups[selectedGroup], id);

                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
            }

        }

        /// <summary>
        /// Mirrors the branches of CreateSignalsWithParams one by one. Any signal added or made
        /// conditional there needs the same change here. For example, an IC group on an AE_200 with
        /// compatibility off, no dual setpoint, no URC, fan speed 3, not V4, counts
        /// 1+1+1+1+1+1+1+8+1+1+3+7+2 = 29.
        /// </summary>
        internal int GetSignalsToAdd(MeController meG50, int selectedGroup)
        {
            // Example: a BU group on EB_50GU with dual setpoint, outside V4, counts ONOFF 1 +
            // OPMODE_ATW 1 + SETPOINT_OTHER 1 + AMBTEMP 1 + eight fixed rows + SETTEMPITEM 1 +
            // five _ATW setpoints = 18.
            int plusSignals = 0;

            MEGroupType groupType = meG50.Groups[selectedGroup].Type;
            bool Urc = meG50.Groups[selectedGroup].Urc;
            bool dualSpTemp = meG50.Groups[selectedGroup].DualSetPoint;
            int fanSpeed = meG50.Groups[selectedGroup].FanSpeed;

            plusSignals++; //SIG_MBS_ME_ONOFF
            // V4 mode changes which mode signal is created but not how many, so this count does
            // not depend on the address mode. Outside V4, FU uses the IC mode signal; in V4 it
            // uses the LC one.
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                plusSignals++; //SIG_MBS_ME_OPMODE_IC
            }
            else if (groupType == MEGroupType.LC)
            {
                plusSignals++; //SIG_MBS_ME_OPMODE_LOSS
            }
            else if (groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                plusSignals++; //SIG_MBS_ME_OPMODE_ATW
            }

            // Outside V4 mode, a fan speed row exists only for 2, 3 or 4 speeds. In V4 mode one
            // shared fan speed row exists for IC, LC and FU, whatever the speed count.
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                // Example: FanSpeed 1 or 5 outside V4 counts no fan row. CreateSignalsWithParams
                // emits none for those counts either.
                if (fanSpeed >= 2 && fanSpeed <= 4)
                {
                    if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
                    {
                        plusSignals++; //SIG_MBS_ME_FANSPEED_IC
                    }
                    else if (groupType == MEGroupType.LC)
                    {
                        plusSignals++; //SIG_MBS_ME_FANSPEED_LOSS
                    }
                }
            }
            else if (groupType == MEGroupType.IC || groupType == MEGroupType.LC || groupType == MEGroupType.FU)
            {
                plusSignals++; //SIG_MBS_ME_FANSPEED
            }



            // A vane row exists only for IC groups, in either mode. Only the signal index differs
            // between the modes.
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                if (groupType == MEGroupType.IC)
                {
                    plusSignals++; //SIG_MBS_ME_VANEPOS
                }
            }
            else if (groupType == MEGroupType.IC)
            {
                plusSignals++; //SIG_MBS_ME_VANEPOS_V4
            }
            // IC is caught by the first branch, so IC and FU count SETPOINT_FU. The IC test in the
            // else-if never matches, leaving BU/WH/CEH for SETPOINT_OTHER.
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                plusSignals++; //SIG_MBS_ME_SETPOINT_FU
            }
            else if (groupType == MEGroupType.IC || groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                plusSignals++; //SIG_MBS_ME_SETPOINT_OTHER
            }
            // LC groups skip ambient temperature here and the set-temperature item further down.
            if (groupType != MEGroupType.LC)
            {
                plusSignals++; //SIG_MBS_ME_AMBTEMP
            }
            if (groupType == MEGroupType.IC)
            {
                plusSignals++; //SIG_MBS_ME_OPSTATUS_LOSS
            }
            // These eight rows exist for every group type.
            plusSignals++; //SIG_MBS_ME_OPTIME_X100
            plusSignals++; //SIG_MBS_ME_OPTIME_100
            plusSignals++; //SIG_MBS_ME_ERRORSTATUS
            plusSignals++; //SIG_MBS_ME_ERRORCODE
            plusSignals++; //SIG_MBS_ME_ERRORRESET
            plusSignals++; //SIG_MBS_ME_MODEL
            plusSignals++; //SIG_MBS_ME_DRIVEITEM
            plusSignals++; //SIG_MBS_ME_MODEITEM
            if (groupType != MEGroupType.LC)
            {
                plusSignals++; //SIG_MBS_ME_SETTEMPITEM
            }
            // LC groups do get a filter item, although they skip the set-temperature item above.
            if (groupType == MEGroupType.IC || groupType == MEGroupType.LC || groupType == MEGroupType.FU)
            {
                plusSignals++; //SIG_MBS_ME_FILTERITEM
            }
            // The three NEW_MODEL item rows need AE_200 or EB_50GU with NEW_MODEL compatibility,
            // whatever the address mode.
            if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
            {
                if (meG50.Compatibility == CompatibilityMode.NEW_MODEL)
                {
                    if (groupType == MEGroupType.IC)
                    {
                        plusSignals++; //SIG_MBS_ME_AIRDIRITEM
                    }
                    if (groupType == MEGroupType.IC || groupType == MEGroupType.FU || groupType == MEGroupType.LC)
                    {
                        plusSignals++; //SIG_MBS_ME_FANSPEEDITEM
                    }
                    if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
                    {
                        plusSignals++; //SIG_MBS_ME_TIMERITEM
                    }
                }

            }
            // Setback control needs AE_200 or EB_50GU. The six setpoint-limit rows are counted for
            // any IC or FU group.
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    plusSignals++; //SIG_MBS_ME_SETBACKCTRL
                }
                plusSignals++; //SIG_MBS_ME_COOLMIN
                plusSignals++; //SIG_MBS_ME_COOLMAX
                plusSignals++; //SIG_MBS_ME_HEATMIN
                plusSignals++; //SIG_MBS_ME_HEATMAX
                plusSignals++; //SIG_MBS_ME_AUTOMIN
                plusSignals++; //SIG_MBS_ME_AUTOMAX
            }
            // For IC and FU groups, SETTEMP1 and SETTEMP2 also need NEW_MODEL, while SETTEMP3..5
            // need only dual setpoint. The _ATW versions never test compatibility.
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (meG50.Compatibility == CompatibilityMode.NEW_MODEL && dualSpTemp)
                    {
                        plusSignals++; //SIG_MBS_ME_SETTEMP1
                    }
                }
            }
            else if (groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSpTemp)
                    {
                        plusSignals++; //SIG_MBS_ME_SETTEMP1_ATW
                    }
                }
            }
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (meG50.Compatibility == CompatibilityMode.NEW_MODEL && dualSpTemp)
                    {
                        plusSignals++; //SIG_MBS_ME_SETTEMP2
                    }
                }
            }
            else if (groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSpTemp)
                    {
                        plusSignals++; //SIG_MBS_ME_SETTEMP2_ATW
                    }
                }
            }
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSpTemp)
                    {
                        plusSignals++; //SIG_MBS_ME_SETTEMP3
                    }
                }
            }
            else if (groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSpTemp)
                    {
                        plusSignals++; //SIG_MBS_ME_SETTEMP3_ATW
                    }
                }
            }
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSpTemp)
                    {
                        plusSignals++; //SIG_MBS_ME_SETTEMP4
                    }

                }
            }
            else if (groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSpTemp)
                    {
                        plusSignals++; //SIG_MBS_ME_SETTEMP4_ATW
                    }
                }
            }
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSpTemp)
                    {
                        plusSignals++; //SIG_MBS_ME_SETTEMP5
                    }
                }
            }
            else if (groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSpTemp)
                    {
                        plusSignals++; //SIG_MBS_ME_SETTEMP5_ATW
                    }
                }
            }
            // The three sensor rows need all of: an IC or FU group, an AE_200 or EB_50GU
            // controller, and Urc set.
            if ((groupType == MEGroupType.IC || groupType == MEGroupType.FU)
                && (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU) && Urc)
            {
                plusSignals++; //SIG_MBS_ME_ROOMHUMIDTY
                plusSignals++; //SIG_MBS_ME_BRIGHTNESS
                plusSignals++; //SIG_MBS_ME_OCCUPANCY
            }
            // Outdoor temperature is counted only for AE_200, not for EB_50GU.
            if (meG50.Model == ControllerModel.AE_200 && groupType == MEGroupType.CEH)
            {
                plusSignals++; //SIG_MBS_ME_OUTDOORTEMP
            }
            // The two filter-sign rows exist for IC, LC and FU groups.
            if (groupType == MEGroupType.IC || groupType == MEGroupType.LC || groupType == MEGroupType.FU)
            {
                plusSignals++; //SIG_MBS_ME_FILTERSIGN
                plusSignals++; //SIG_MBS_ME_FILTERSIGN_TGR
            }
            // Example: an LC group with four speeds on AE_200 in NEW_MODEL, outside V4, counts
            // ONOFF, OPMODE_LOSS, FANSPEED_LOSS, eight fixed rows, FILTERITEM, FANSPEEDITEM and
            // two filter-sign rows, 15 in total.
            return plusSignals;
        }

        /// <summary>
        /// enabledIndex is 1-based, like in CreateGroupSignals. Rows are removed highest ConfigID
        /// first so positions stay valid during the loop.
        /// </summary>
        private void DeleteGroupSignals(MeController meG50, int enabledIndex)
        {
            if (enabledIndex != 0)
            {
                int selectedGroup = enabledIndex - 1;
                foreach (MeObject selectedObject in mExternal.MeObjects.Where(x => x.GroupID == selectedGroup && x.G50ID == meG50.Index).OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(selectedObject.ConfigID);
                }
            }
        }

        /// <summary>
        /// Emits the 30 controller-wide rows starting at configID, or at the end when it is -1.
        /// Modbus rows come first, then Me rows, at the same start index, so each pair shares a
        /// ConfigID.
        /// </summary>
        private void CreateThisControllerSignals(MeController g50, int configID = -1)
        {
            // With configID -1 the rows are appended after the current last Modbus row. The Me
            // block below uses its own list count in the same case.
            int index;
            if (configID == -1)
                index = mInternal.MbsObjects.Count;
            else
                index = configID;

            //Internal
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_COMERR, index++, 16, 0, 255, 0, true, true, -1, false);
            // Like SIG_MBS_ME_ALL_COMERR just above, the reset row has no conversion. Every later
            // command except the setpoint carries a remap conversion mapping 1 to that command's
            // value. Example: SIG_MBS_ME_ALL_W_OFF uses conversion 2 (table 0, 1 to 0), and
            // SIG_MBS_ME_ALL_W_ON uses conversion 3 (table 1, 1 to 1).
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_RESET, index++, 16, 0, 255, 1, true, true, -1, false);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_ON, index++, 16, 0, 255, 1, true, true, 3);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_OFF, index++, 16, 0, 255, 1, true, true, 2);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_MODE_IC_AUTO, index++, 16, 0, 255, 1, true, true, 2);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_MODE_IC_HEAT, index++, 16, 0, 255, 1, true, true, 3);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_MODE_IC_DRY, index++, 16, 0, 255, 1, true, true, 4);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_MODE_IC_FAN, index++, 16, 0, 255, 1, true, true, 5);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_MODE_IC_COOL, index++, 16, 0, 255, 1, true, true, 6);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_MODE_IC_SETBACK, index++, 16, 0, 255, 1, true, true, 9);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_MODE_LC_LCAUTO, index++, 16, 0, 255, 1, true, true, 2);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_MODE_LC_HEATREC, index++, 16, 0, 255, 1, true, true, 3);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_MODE_LC_BYPASS, index++, 16, 0, 255, 1, true, true, 4);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_FS_IC_AUTO, index++, 16, 0, 255, 1, true, true, 2);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_FS_IC_LOW, index++, 16, 0, 255, 1, true, true, 3);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_FS_IC_MID1, index++, 16, 0, 255, 1, true, true, 5);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_FS_IC_MID2, index++, 16, 0, 255, 1, true, true, 4);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_FS_IC_HIGH, index++, 16, 0, 255, 1, true, true, 6);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_FS_LC_LOW, index++, 16, 0, 255, 1, true, true, 3);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_FS_LC_MID1, index++, 16, 0, 255, 1, true, true, 5);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_FS_LC_MID2, index++, 16, 0, 255, 1, true, true, 4);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_FS_LC_HIGH, index++, 16, 0, 255, 1, true, true, 6);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_VANES_AUTO, index++, 16, 0, 255, 1, true, true, 2);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_VANES_HORIZ, index++, 16, 0, 255, 1, true, true, 3);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_VANES_POS2, index++, 16, 0, 255, 1, true, true, 4);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_VANES_POS3, index++, 16, 0, 255, 1, true, true, 5);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_VANES_POS4, index++, 16, 0, 255, 1, true, true, 6);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_VANES_VERT, index++, 16, 0, 255, 1, true, true, 7);
            CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_VANES_SWING, index++, 16, 0, 255, 1, true, true, 8);
            // The last row does not advance index; the external block resets it anyway. In V4 mode
            // with the x1 setpoint there is no conversion. Otherwise conversion 0 is used with the
            // inverted flag set.
            if (mInternal.AddressMode == MbsAddressMode.V4_COMP && mInternal.TempSetpointEnabled && mInternal.TempSetpoint == MbsTempSetpoint.x1)
                CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_SETPOINT, index, 16, 0, 255, 1, true, true, -1, false);
            else
                CreateMEMBSObject(g50.Index, -1, SIG_MBS_ME_ALL_W_SETPOINT, index, 16, 0, 255, 1, true, true, 0, true);

            //External
            if (configID == -1)
                index = mExternal.MeObjects.Count;
            else
                index = configID;

            // In the (index++, index) pair the first argument is evaluated before the increment.
            // For start 0 the first call passes (0, 1), so the second value is one ahead of the
            // ConfigID.
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, true, 9, SIG_MBS_ME_ALL_COMERR, -1, false);
            // The third flag is true only for SIG_MBS_ME_ALL_COMERR above, which is the one row
            // the Modbus side creates with readWrite 0.
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, 11, SIG_MBS_ME_ALL_W_RESET, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, 0, SIG_MBS_ME_ALL_W_ON, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, 0, SIG_MBS_ME_ALL_W_OFF, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_ROOMHUMIDTY, SIG_MBS_ME_ALL_W_MODE_IC_AUTO, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_ROOMHUMIDTY, SIG_MBS_ME_ALL_W_MODE_IC_HEAT, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_ROOMHUMIDTY, SIG_MBS_ME_ALL_W_MODE_IC_DRY, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_ROOMHUMIDTY, SIG_MBS_ME_ALL_W_MODE_IC_FAN, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_ROOMHUMIDTY, SIG_MBS_ME_ALL_W_MODE_IC_COOL, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_ROOMHUMIDTY, SIG_MBS_ME_ALL_W_MODE_IC_SETBACK, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_BRIGHTNESS, SIG_MBS_ME_ALL_W_MODE_LC_LCAUTO, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_BRIGHTNESS, SIG_MBS_ME_ALL_W_MODE_LC_HEATREC, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_BRIGHTNESS, SIG_MBS_ME_ALL_W_MODE_LC_BYPASS, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_OUTDOORTEMP, SIG_MBS_ME_ALL_W_FS_IC_AUTO, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_OUTDOORTEMP, SIG_MBS_ME_ALL_W_FS_IC_LOW, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_OUTDOORTEMP, SIG_MBS_ME_ALL_W_FS_IC_MID1, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_OUTDOORTEMP, SIG_MBS_ME_ALL_W_FS_IC_MID2, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_OUTDOORTEMP, SIG_MBS_ME_ALL_W_FS_IC_HIGH, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_FILTERSIGN, SIG_MBS_ME_ALL_W_FS_LC_LOW, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_FILTERSIGN, SIG_MBS_ME_ALL_W_FS_LC_MID1, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_FILTERSIGN, SIG_MBS_ME_ALL_W_FS_LC_MID2, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, SIG_MBS_ME_FILTERSIGN, SIG_MBS_ME_ALL_W_FS_LC_HIGH, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, 3, SIG_MBS_ME_ALL_W_VANES_AUTO, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, 3, SIG_MBS_ME_ALL_W_VANES_HORIZ, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, 3, SIG_MBS_ME_ALL_W_VANES_POS2, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, 3, SIG_MBS_ME_ALL_W_VANES_POS3, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, 3, SIG_MBS_ME_ALL_W_VANES_POS4, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, 3, SIG_MBS_ME_ALL_W_VANES_VERT, -1, false);
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, 3, SIG_MBS_ME_ALL_W_VANES_SWING, -1, false);
            // Both blocks emit the 30 signals in the same order, with FS_LC_MID1 and MID2 between
            // FS_LC_LOW and FS_LC_HIGH, so position k of each block holds the same signal.
            mExternal.CreateMEObject(index++, index, -1, g50.Index, true, true, false, 4, SIG_MBS_ME_ALL_W_SETPOINT, -1, false);
        }

        /// <summary>
        /// Emits one group's rows in a fixed order. The Modbus order must match the Me order below,
        /// because rows pair by position: both loops start at the same index and must add the same
        /// number of rows.
        /// </summary>
        private void CreateSignalsWithParams(int g50Index, ControllerModel controllerModel, CompatibilityMode compatibility, MeGroup group, int configID = -1)
        {
            int index;

            // With -1 the group is appended after the last Modbus row. Otherwise it starts at
            // configID, which CreateGroupSignals has freed by shifting later rows.
            if (configID == -1)
                index = mInternal.MbsObjects.Count;
            else
                index = configID;

            //Internal
            CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_ONOFF, index++, 16, 0, 255, 2, true, false, -1);

            // Outside V4 the mode row has no conversion, and the group type picks which of three
            // mode signals is written.
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                {
                    // Outside V4, FU groups share the IC mode signal. In V4 they use the LC mode
                    // signal instead, with conversion 13.
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OPMODE_IC, index++, 16, 0, 255, 2, true, false, -1);
                }
                else if (group.Type == MEGroupType.LC)
                {
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OPMODE_LOSS, index++, 16, 0, 255, 2, true, false, -1);
                }
                else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
                {
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OPMODE_ATW, index++, 16, 0, 255, 2, true, false, -1);
                }
            }
            else if (group.Type == MEGroupType.IC)
            {
                // Only in V4_COMP do mode, fan and vane rows carry a LUT conversion: 12 for IC, 13
                // for LC/FU, 14 for ATW, 15 for fan, 16 for vane. These pick remap tables 10..14
                // in InitializeConversions.
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OPMODE_IC_V4, index++, 16, 0, 255, 2, true, false, 12);
            }
            else if (group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OPMODE_LOSS_V4, index++, 16, 0, 255, 2, true, false, 13);
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OPMODE_ATW_V4, index++, 16, 0, 255, 2, true, false, 14);
            }
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                // The fan conversion depends on the speed count: 17/18/19 for IC/FU and 20/21/22
                // for LC, for 4/3/2 speeds. A group with another speed count gets no fan row.
                if (group.FanSpeed == 4)
                {
                    if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FANSPEED_IC, index++, 16, 0, 255, 2, true, false, 17);
                    }
                    else if (group.Type == MEGroupType.LC)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FANSPEED_LOSS, index++, 16, 0, 255, 2, true, false, 20);
                    }
                }
                else if (group.FanSpeed == 3)
                {
                    if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FANSPEED_IC, index++, 16, 0, 255, 2, true, false, 18);
                    }
                    else if (group.Type == MEGroupType.LC)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FANSPEED_LOSS, index++, 16, 0, 255, 2, true, false, 21);
                    }
                }
                else if (group.FanSpeed == 2)
                {
                    if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FANSPEED_IC, index++, 16, 0, 255, 2, true, false, 19);
                    }
                    else if (group.Type == MEGroupType.LC)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FANSPEED_LOSS, index++, 16, 0, 255, 2, true, false, 22);
                    }
                }
            }
            else if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                // In V4 a single fan row with conversion 15 is written, whatever the group's speed
                // count.
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FANSPEED_V4, index++, 16, 0, 255, 2, true, false, 15);
            }




            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                if (group.Type == MEGroupType.IC)
                {
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_VANEPOS, index++, 16, 0, 255, 2, true, false, -1);
                }
            }
            else if (group.Type == MEGroupType.IC)
            {
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_VANEPOS_V4, index++, 16, 0, 255, 2, true, false, 16);
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // The x1 scale in V4 mode passes the value through. Every other case applies
                // conversion 0 with the inverted flag, which the description labels as x10.
                if (mInternal.AddressMode == MbsAddressMode.V4_COMP && mInternal.TempSetpointEnabled && mInternal.TempSetpoint == MbsTempSetpoint.x1)
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETPOINT_FU, index++, 16, 1, 255, 2, true, false, -1, false);
                else
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETPOINT_FU, index++, 16, 1, 255, 2, true, false, 0, true);
            }
            else if (group.Type == MEGroupType.IC || group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (mInternal.AddressMode == MbsAddressMode.V4_COMP && mInternal.TempSetpointEnabled && mInternal.TempSetpoint == MbsTempSetpoint.x1)
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETPOINT_OTHER, index++, 16, 1, 255, 2, true, false, -1, false);
                else
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETPOINT_OTHER, index++, 16, 1, 255, 2, true, false, 0, true);
            }
            // Ambient temperature is added for every group type except LC, with format 1 and no
            // conversion.
            if (group.Type != MEGroupType.LC)
            {
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_AMBTEMP, index++, 16, 1, 255, 0, true, false, -1);
            }
            // Operational status is added only for IC groups.
            if (group.Type == MEGroupType.IC)
            {
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OPSTATUS_LOSS, index++, 16, 0, 255, 2, true, false, -1);
            }
            // These eight rows are emitted for every group type, in this order. readWrite is 0 for
            // the four status rows and the model row, 1 for error reset, and 2 for the two
            // panel-permission rows.
            CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OPTIME_X100, index++, 16, 0, 255, 0, true, false, -1);
            CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OPTIME_100, index++, 16, 0, 255, 0, true, false, -1);
            CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_ERRORSTATUS, index++, 16, 0, 255, 0, true, false, -1);
            CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_ERRORCODE, index++, 16, 1, 255, 0, true, false, -1);
            CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_ERRORRESET, index++, 16, 0, 255, 1, true, false, -1);
            CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_MODEL, index++, 16, 0, 255, 0, true, false, -1);
            CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_DRIVEITEM, index++, 16, 0, 255, 2, true, false, -1);
            CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_MODEITEM, index++, 16, 0, 255, 2, true, false, -1);

            if (group.Type != MEGroupType.LC)
            {
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMPITEM, index++, 16, 0, 255, 2, true, false, -1);
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FILTERITEM, index++, 16, 0, 255, 2, true, false, -1);
            }
            // The three NEW_MODEL item rows need an EB_50GU or AE_200 controller in NEW_MODEL
            // compatibility.
            if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
            {
                if (compatibility == CompatibilityMode.NEW_MODEL)
                {
                    if (group.Type == MEGroupType.IC)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_AIRDIRITEM, index++, 16, 0, 255, 2, true, false, -1);
                    }
                    if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU || group.Type == MEGroupType.LC)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FANSPEEDITEM, index++, 16, 0, 255, 2, true, false, -1);
                    }
                    if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_TIMERITEM, index++, 16, 0, 255, 2, true, false, -1);
                    }
                }
            }
            // SETBACKCTRL needs EB_50GU or AE_200. The six limit rows below use conversion 0
            // inverted, like the setpoint, in every address mode and setpoint scale.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETBACKCTRL, index++, 16, 0, 255, 2, true, false, -1);
                }
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_COOLMIN, index++, 16, 1, 255, 2, true, false, 0, true);
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_COOLMAX, index++, 16, 1, 255, 2, true, false, 0, true);
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_HEATMIN, index++, 16, 1, 255, 2, true, false, 0, true);
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_HEATMAX, index++, 16, 1, 255, 2, true, false, 0, true);
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_AUTOMIN, index++, 16, 1, 255, 2, true, false, 0, true);
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_AUTOMAX, index++, 16, 1, 255, 2, true, false, 0, true);
            }
            // For IC and FU, SETTEMP1 and SETTEMP2 need NEW_MODEL and dual setpoint; SETTEMP3..5
            // further down need only dual setpoint.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL && group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP1, index++, 16, 1, 255, 2, true, false, 0, true);
                    }
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP1_ATW, index++, 16, 1, 255, 2, true, false, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL && group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP2, index++, 16, 1, 255, 2, true, false, 0, true);
                    }
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP2_ATW, index++, 16, 1, 255, 2, true, false, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP3, index++, 16, 1, 255, 2, true, false, 0, true);
                    }
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP3_ATW, index++, 16, 1, 255, 2, true, false, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP4, index++, 16, 1, 255, 2, true, false, 0, true);
                    }

                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP4_ATW, index++, 16, 1, 255, 2, true, false, 0, true);
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP5, index++, 16, 1, 255, 2, true, false, 0, true);
                    }
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_SETTEMP5_ATW, index++, 16, 1, 255, 2, true, false, 0, true);
                    }
                }
            }

            // Group Type Dependency: IC, FU
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.Urc)
                    {
                        // The sensor rows have no conversion and use readWrite 0.
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_ROOMHUMIDTY, index++, 16, 0, 255, 0, true, false, -1);
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_BRIGHTNESS, index++, 16, 0, 255, 0, true, false, -1);
                        CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OCCUPANCY, index++, 16, 0, 255, 0, true, false, -1);
                    }
                }
            }

            // Group Type Dependency: CEH
            if (controllerModel == ControllerModel.AE_200 && group.Type == MEGroupType.CEH)
            {
                // Outdoor temperature is added only for CEH groups on AE_200. It uses format 1,
                // like the ambient temperature row.
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_OUTDOORTEMP, index++, 16, 1, 255, 0, true, false, -1);
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FILTERSIGN, index++, 16, 0, 255, 0, true, false, -1);
                // FILTERSIGN_TGR is the last possible row, so index is not advanced. The external
                // block recalculates the start anyway.
                CreateMEMBSObject(g50Index, group.Idx, SIG_MBS_ME_FILTERSIGN_TGR, index, 16, 0, 255, 1, true, false, -1);
            }

            // The Me block restarts from the same start index, so each Me row takes the ConfigID
            // of the Modbus row emitted in the same position above. Unlike the controller-wide
            // block, group rows pass index for both of the first two arguments and advance it
            // afterwards.
            if (configID == -1)
                index = mExternal.MeObjects.Count;
            else
                index = configID;

            //External
            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 0, SIG_MBS_ME_ONOFF, -1, false);
            index++;
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                {
                    mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 1, SIG_MBS_ME_OPMODE_IC, -1, false);
                    index++;
                }
                else if (group.Type == MEGroupType.LC)
                {
                    mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 1, SIG_MBS_ME_OPMODE_LOSS, -1, false);
                    index++;
                }
                else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
                {
                    mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 1, SIG_MBS_ME_OPMODE_ATW, -1, false);
                    index++;
                }
            }
            else if (group.Type == MEGroupType.IC)
            {
                // V4 mode rows pass the same conversion id as their Modbus partner, with the last
                // flag true.
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 1, SIG_MBS_ME_OPMODE_IC_V4, 12, true);
                index++;
            }
            else if (group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 1, SIG_MBS_ME_OPMODE_LOSS_V4, 13, true);
                index++;
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 1, SIG_MBS_ME_OPMODE_ATW_V4, 14, true);
                index++;
            }
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                // Only FanSpeed 2, 3 or 4 emits a fan row, with the same conversion ids as the
                // Modbus side: 17/18/19 for IC and FU, 20/21/22 for LC.
                if (group.FanSpeed > 0)
                {
                    if (group.FanSpeed == 4)
                    {
                        if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                        {
                            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 2, SIG_MBS_ME_FANSPEED_IC, 17, true);
                            index++;
                        }
                        else if (group.Type == MEGroupType.LC)
                        {
                            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 2, SIG_MBS_ME_FANSPEED_LOSS, 20, true);
                            index++;
                        }
                    }
                    else if (group.FanSpeed == 3)
                    {
                        if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                        {
                            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 2, SIG_MBS_ME_FANSPEED_IC, 18, true);
                            index++;
                        }
                        else if (group.Type == MEGroupType.LC)
                        {
                            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 2, SIG_MBS_ME_FANSPEED_LOSS, 21, true);
                            index++;
                        }
                    }
                    else if (group.FanSpeed == 2)
                    {
                        if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                        {
                            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 2, SIG_MBS_ME_FANSPEED_IC, 19, true);
                            index++;
                        }
                        else if (group.Type == MEGroupType.LC)
                        {
                            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 2, SIG_MBS_ME_FANSPEED_LOSS, 22, true);
                            index++;
                        }
                    }
                }
            }
            else if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 2, SIG_MBS_ME_FANSPEED_V4, 15, true);
                index++;
            }

            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                if (group.Type == MEGroupType.IC)
                {
                    // Outside V4 the vane row has no conversion on either side.
                    mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 3, SIG_MBS_ME_VANEPOS, -1, false);
                    index++;
                }
            }
            else if (group.Type == MEGroupType.IC)
            {
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 3, SIG_MBS_ME_VANEPOS_V4, 16, true);
                index++;
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // The Me setpoint row uses conversion 0 with the inverted flag false, while the
                // paired Modbus row uses conversion 0 inverted. In the V4 x1 case neither side
                // converts.
                if (mInternal.AddressMode == MbsAddressMode.V4_COMP && mInternal.TempSetpointEnabled && mInternal.TempSetpoint == MbsTempSetpoint.x1)
                    mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 4, SIG_MBS_ME_SETPOINT_FU, -1, false);
                else
                    mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 4, SIG_MBS_ME_SETPOINT_FU, 0, false);
                index++;
            }
            else if (group.Type == MEGroupType.IC || group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (mInternal.AddressMode == MbsAddressMode.V4_COMP && mInternal.TempSetpointEnabled && mInternal.TempSetpoint == MbsTempSetpoint.x1)
                    mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 4, SIG_MBS_ME_SETPOINT_OTHER, -1, false);
                else
                    mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 4, SIG_MBS_ME_SETPOINT_OTHER, 0, false);
                index++;
            }

            if (group.Type != MEGroupType.LC)
            {
                // Ambient temperature carries conversion 0 on the Me side only. Its Modbus partner
                // has none.
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 5, SIG_MBS_ME_AMBTEMP, 0, false);
                index++;
            }
            if (group.Type == MEGroupType.IC)
            {
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 6, SIG_MBS_ME_OPSTATUS_LOSS, -1, false);
                index++;
            }
            // Operation time in hundreds uses conversion 1 on the Me side, while its Modbus
            // partner has none.
            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 8, SIG_MBS_ME_OPTIME_X100, 1, false);
            index++;
            // The slot for OPTIME_100 here is 48. In GetAddressFromSignal the same signal uses
            // slot 8.
            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 48, SIG_MBS_ME_OPTIME_100, -1, false);
            index++;
            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 9, SIG_MBS_ME_ERRORSTATUS, -1, false);
            index++;
            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 10, SIG_MBS_ME_ERRORCODE, -1, false);
            index++;
            // Error reset and FILTERSIGN_TGR are the only group rows with the third flag false.
            // They are also the only two group rows the Modbus side creates with readWrite 1.
            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, false, 11, SIG_MBS_ME_ERRORRESET, -1, false);
            index++;
            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 12, SIG_MBS_ME_MODEL, -1, false);
            index++;
            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 13, SIG_MBS_ME_DRIVEITEM, -1, false);
            index++;
            mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 14, SIG_MBS_ME_MODEITEM, -1, false);
            index++;
            if (group.Type != MEGroupType.LC)
            {
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 15, SIG_MBS_ME_SETTEMPITEM, -1, false);
                index++;
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 16, SIG_MBS_ME_FILTERITEM, -1, false);
                index++;
            }
            if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
            {
                if (compatibility == CompatibilityMode.NEW_MODEL)
                {
                    if (group.Type == MEGroupType.IC)
                    {
                        // Slots 17..19 for the NEW_MODEL items equal their address slots in
                        // GetAddressFromSignal.
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 17, SIG_MBS_ME_AIRDIRITEM, -1, false);
                        index++;
                    }
                    if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU || group.Type == MEGroupType.LC)
                    {
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 18, SIG_MBS_ME_FANSPEEDITEM, -1, false);
                        index++;
                    }
                    if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
                    {
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 19, SIG_MBS_ME_TIMERITEM, -1, false);
                        index++;
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 20, SIG_MBS_ME_SETBACKCTRL, -1, false);
                    index++;
                }
                // The six limit rows use conversion 0 on the Me side without inversion.
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 21, SIG_MBS_ME_COOLMIN, 0, false);
                index++;
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 22, SIG_MBS_ME_COOLMAX, 0, false);
                index++;
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 23, SIG_MBS_ME_HEATMIN, 0, false);
                index++;
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 24, SIG_MBS_ME_HEATMAX, 0, false);
                index++;
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 25, SIG_MBS_ME_AUTOMIN, 0, false);
                index++;
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 26, SIG_MBS_ME_AUTOMAX, 0, false);
                index++;
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL && group.DualSetPoint)
                    {
                        // Setpoints 1..5 use slots 27..31 whether the IC/FU or the _ATW variant is
                        // created, as in the FIXED address table.
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 27, SIG_MBS_ME_SETTEMP1, 0, false);
                        index++;
                    }
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 27, SIG_MBS_ME_SETTEMP1_ATW, 0, false);
                        index++;
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL && group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 28, SIG_MBS_ME_SETTEMP2, 0, false);
                        index++;
                    }
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 28, SIG_MBS_ME_SETTEMP2_ATW, 0, false);
                        index++;
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 29, SIG_MBS_ME_SETTEMP3, 0, false);
                        index++;
                    }
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 29, SIG_MBS_ME_SETTEMP3_ATW, 0, false);
                        index++;
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 30, SIG_MBS_ME_SETTEMP4, 0, false);
                        index++;
                    }

                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 30, SIG_MBS_ME_SETTEMP4_ATW, 0, false);
                        index++;
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 31, SIG_MBS_ME_SETTEMP5, 0, false);
                        index++;
                    }
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.DualSetPoint)
                    {
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 31, SIG_MBS_ME_SETTEMP5_ATW, 0, false);
                        index++;
                    }
                }
            }

            // Group Type Dependency: IC, FU
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.EB_50GU || controllerModel == ControllerModel.AE_200)
                {
                    if (group.Urc)
                    {
                        // The three Urc sensor rows use slots 32..34, the same numbers
                        // GetAddressFromSignal uses for them in FIXED mode.
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 32, SIG_MBS_ME_ROOMHUMIDTY, -1, false);
                        index++;
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 33, SIG_MBS_ME_BRIGHTNESS, -1, false);
                        index++;
                        mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 34, SIG_MBS_ME_OCCUPANCY, -1, false);
                        index++;
                    }
                }
            }

            // Group Type Dependency: CEH
            if (controllerModel == ControllerModel.AE_200 && group.Type == MEGroupType.CEH)
            {
                // Outdoor temperature uses slot 35 and conversion 0 on the Me side; its Modbus
                // partner has no conversion.
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 35, SIG_MBS_ME_OUTDOORTEMP, 0, false);
                index++;
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, true, 36, SIG_MBS_ME_FILTERSIGN, -1, false);
                index++;
                // The last row does not advance index, because nothing follows it in the Me block.
                mExternal.CreateMEObject(index, index, group.Idx, g50Index, false, true, false, 37, SIG_MBS_ME_FILTERSIGN_TGR, -1, false);
            }
        }

        /// <summary>
        /// Adds 100 alarm rows. Units 1..50 are indoor and 51..100 are outdoor, and the outdoor
        /// description subtracts 50, so unit 51 shows as "Outdoor unit 1".
        /// </summary>
        private void CreateErrorSignalsWithParams(MeController g50, int configID = -1)
        {
            int index;

            // With -1 the rows are appended. Otherwise they start at the position
            // CreateErrorSignals reserved.
            if (configID == -1)
                index = mInternal.MbsObjects.Count;
            else
                index = configID;

            // Unit numbers 1..50 go straight into the alarm address formula. In FIXED mode,
            // controller 0 indoor unit 1 gets 21001 and unit 50 gets 21050.
            for (int group = 1; group <= SIG_MBS_ME_FANSPEED_V4; group++)
            {
                CreateMEMBSObject(g50.Index, group, SIG_MBS_ME_IU_ERRORCODE, index++, 16, 1, 255, 0, true, false, true);
            }
            // Outdoor units continue at 51..100. Controller 0 outdoor unit 51 gets 21051 in FIXED
            // mode and 20051 in V4 mode.
            for (int group = SIG_MBS_ME_VANEPOS_V4; group <= 100; group++)
            {
                CreateMEMBSObject(g50.Index, group, SIG_MBS_ME_OU_ERRORCODE, index++, 16, 1, 255, 0, true, false, false);
            }

            // The Me loops restart at the same start index, so each Me alarm row pairs with the
            // Modbus row in the same position.
            if (configID == -1)
                index = mExternal.MeObjects.Count;
            else
                index = configID;

            for (int group = 0; group < SIG_MBS_ME_FANSPEED_V4; group++)
            {
                // With (index, index++) both arguments get the value before the increment. For
                // start 0 the first call passes (0, 0).
                mExternal.CreateMEObject(index, index++, -1, g50.Index, group, true, false, true, true, 0, 0, -1, false);
            }
            // Loop values 50..99 are passed with the flag false, giving the outdoor rows. 0..49
            // are indoor. This matches the Modbus loops above, which run 1..50 and 51..100.
            for (int group = SIG_MBS_ME_FANSPEED_V4; group < 100; group++)
            {
                mExternal.CreateMEObject(index, index++, -1, g50.Index, group, false, false, true, true, 0, 0, -1, false);
            }
        }

        /// <summary>
        /// Alarm-row variant. isIndoor decides whether unitIdx goes into the indoor or the outdoor
        /// slot of the stored-state lookup. Passing unitIdx as the group id makes GetAllowedValues
        /// return the alarm range "[0..9999]".
        /// </summary>
        private void CreateMEMBSObject(int g50Index, int unitIdx, int signalIdx, int idxConfigOffset,
                                            int lenBits, int format, int bit, int readWrite, bool isFixed, bool isVirtual, bool isIndoor, int conversionID = -1, bool conversionInverted = false)
        {
            // Example: indoor unit 5 looks up (signal 0, 5, -1, controller), and outdoor unit 55
            // looks up (signal 0, -1, 55, controller).
            bool activeStatus = AddressesStorer.GetActiveFromUnit(true, signalIdx, isIndoor ? unitIdx : -1,
                                                                                    isIndoor ? -1 : unitIdx,  g50Index);
            // Example: in FIXED mode, controller 0 indoor unit 12 gets the description "AlarmCode
            // Indoor unit 12 [0..9999]" and address 21012. On controller 1 the address is 22012.
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, GetSignalDescription(signalIdx, false, unitIdx, isIndoor) + " " + GetAllowedValues(g50Index, signalIdx, unitIdx, unitIdx), activeStatus,
                                            lenBits, format, GetAddressFromSignal(g50Index, -1, signalIdx, unitIdx), bit, readWrite, isFixed, isVirtual, false, conversionID, conversionInverted);
        }

        /// <summary>
        /// Variant for group and controller-wide rows. The saved enable flag is looked up with the
        /// group in the indoor slot and -1 in the outdoor slot.
        /// </summary>
        private void CreateMEMBSObject(int g50Index, int groupIdx, int signalIdx, int idxConfigOffset,
                                            int lenBits, int format, int bit, int readWrite, bool isFixed, bool isVirtual, int conversionID = -1, bool conversionInverted = false)
        {
            // Group -1 marks a controller-wide row. Such rows take the general description, the
            // controller-based address and the isGeneral flag.
            bool isGeneral = groupIdx == -1;
            bool activeStatus = AddressesStorer.GetActiveFromUnit(true, signalIdx, groupIdx, -1, g50Index);
            // Example: in FIXED mode, controller 0, group 2, SIG_MBS_ME_ONOFF gets the description
            // "On/Off  [0-Off, 1-On]" and address 300. In V4 mode the address is 301.
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, GetSignalDescription(signalIdx, groupIdx == -1, -1, false) + " " + GetAllowedValues(g50Index, signalIdx, groupIdx),
                                            activeStatus,
                                            lenBits, format, GetAddressFromSignal(g50Index, groupIdx, signalIdx), bit, readWrite, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);
        }

        /// <summary>
        /// Picks the text in three stages: controller-wide texts when isGeneralSignal is set, then
        /// alarm texts when a unit number is given, then per-group texts. An unknown index gives an
        /// empty string, leaving only the allowed-value text in the Modbus description.
        /// </summary>
        private string GetSignalDescription(int signalSpecIndex, bool isGeneralSignal = false,
                       int unitSignal = -1, bool isIndoor = false)
        {
            if (isGeneralSignal)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_ME_ALL_COMERR: return "Centralized controller communication error ";
                    case SIG_MBS_ME_ALL_W_RESET: return "Reset errors for all the groups ";
                    case SIG_MBS_ME_ALL_W_ON: return "On (all the groups) ";
                    case SIG_MBS_ME_ALL_W_OFF: return "Off (all the groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_IC_AUTO: return "Operation Mode Auto (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_IC_HEAT: return "Operation Mode Heat (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_IC_DRY: return "Operation Mode Dry (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_IC_FAN: return "Operation Mode Fan (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_IC_COOL: return "Operation Mode Cool (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_IC_SETBACK: return "Operation Mode Setback (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_LC_LCAUTO: return "Operation Mode LC_Auto (all the LOSSNAY groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_LC_HEATREC: return "Operation Mode Heat Recovery (all the LOSSNAY groups) ";
                    case SIG_MBS_ME_ALL_W_MODE_LC_BYPASS: return "Operation Mode Bypass (all the LOSSNAY groups) ";
                    case SIG_MBS_ME_ALL_W_FS_IC_AUTO: return "Fan Speed (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_FS_IC_LOW: return "Fan Speed (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_FS_IC_MID1: return "Fan Speed (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_FS_IC_MID2: return "Fan Speed (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_FS_IC_HIGH: return "Fan Speed (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_FS_LC_LOW: return "Fan Speed (all the LOSSNAY groups) ";
                    case SIG_MBS_ME_ALL_W_FS_LC_MID1: return "Fan Speed (all the LOSSNAY groups) ";
                    case SIG_MBS_ME_ALL_W_FS_LC_MID2: return "Fan Speed (all the LOSSNAY groups) ";
                    case SIG_MBS_ME_ALL_W_FS_LC_HIGH: return "Fan Speed (all the LOSSNAY groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_AUTO: return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_HORIZ: return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_POS2: return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_POS3: return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_POS4: return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_VERT: return "Vane position (all the IC groups) ";
                    case SIG_MBS_ME_ALL_W_VANES_SWING: return "Vane position (all the IC groups) ";
                    // The controller-wide setpoint label follows the same x1/x10 test as the
                    // conversion choice in CreateThisControllerSignals.
                    case SIG_MBS_ME_ALL_W_SETPOINT:
                        if (mInternal.AddressMode == MbsAddressMode.V4_COMP && mInternal.TempSetpointEnabled && mInternal.TempSetpoint == MbsTempSetpoint.x1)
                        {
                            return "Individual Temperature Setpoint (x1ºC) (all the groups) ";
                        }
                        else
                        {
                            return "Individual Temperature Setpoint (x10ºC) (all the groups) ";
                        }
                    default: return "";
                }
            }
            // Alarm rows are identified by a unit number rather than a signal index. The
            // description shows the outdoor unit number less 50.
            if (unitSignal != -1)
            {
                if (isIndoor)
                    return "AlarmCode Indoor unit " + (unitSignal).ToString();
                else
                    return "AlarmCode Outdoor unit " + (unitSignal - SIG_MBS_ME_FANSPEED_V4).ToString();
            }
            switch (signalSpecIndex)
            {
                case SIG_MBS_ME_ONOFF: return "On/Off ";
                case SIG_MBS_ME_OPMODE_IC: return "Operation Mode IC ";
                case SIG_MBS_ME_OPMODE_LOSS: return "Operation Mode LOSSNAY ";
                case SIG_MBS_ME_OPMODE_ATW: return "Operation Mode ATW & HWHP ";
                case SIG_MBS_ME_OPMODE_IC_V4: return "Operation Mode IC";
                case SIG_MBS_ME_OPMODE_LOSS_V4: return "Operation Mode LC & LOSSNAY";
                case SIG_MBS_ME_OPMODE_ATW_V4: return "Operation Mode ATW & HWHP";
                case SIG_MBS_ME_FANSPEED_IC: return "Fan Speed IC ";
                case SIG_MBS_ME_FANSPEED_LOSS: return "Fan Speed LOSSNAY ";
                case SIG_MBS_ME_FANSPEED_V4: return "Fan Speed IC & LOSSNAY ";
                case SIG_MBS_ME_VANEPOS: return "Vane position ";
                case SIG_MBS_ME_VANEPOS_V4: return "Vane position ";
                // Both group setpoint signals share one label. Only their allowed-value texts
                // differ.
                case SIG_MBS_ME_SETPOINT_FU: case SIG_MBS_ME_SETPOINT_OTHER:
                    if (mInternal.AddressMode == MbsAddressMode.V4_COMP && mInternal.TempSetpointEnabled && mInternal.TempSetpoint == MbsTempSetpoint.x1)
                    {
                        return "Temperature Setpoint (x1ºC) ";
                    }
                    else
                    {
                        return "Temperature Setpoint (x10ºC) ";
                    }
                case SIG_MBS_ME_AMBTEMP: return "Ambient Temperature (x10ºC) ";
                case SIG_MBS_ME_OPSTATUS_LOSS: return "Operational Status for Lossnay or OA ";
                case SIG_MBS_ME_OPTIME_X100: return "Group operation time (x100 hours) ";
                case SIG_MBS_ME_OPTIME_100: return "Group operation time (%100 hours) ";
                case SIG_MBS_ME_ERRORSTATUS: return "Group error status ";
                case SIG_MBS_ME_ERRORCODE: return "Group error code ";
                case SIG_MBS_ME_ERRORRESET: return "Group error reset ";
                case SIG_MBS_ME_MODEL: return "Group model ";
                case SIG_MBS_ME_DRIVEITEM: return "Allow ON/OFF control from the local panel ";
                case SIG_MBS_ME_MODEITEM: return "Allow operation mode control from the local panel ";
                case SIG_MBS_ME_SETTEMPITEM: return "Allow set point control from the local panel ";
                case SIG_MBS_ME_FILTERITEM: return "Allow filter reset control from the local panel ";
                case SIG_MBS_ME_AIRDIRITEM: return "Allow air direction control from the local panel ";
                case SIG_MBS_ME_FANSPEEDITEM: return "Allow fan speed control from the local panel ";
                case SIG_MBS_ME_TIMERITEM: return "Allow timer control from the local panel ";
                case SIG_MBS_ME_SETBACKCTRL: return "Setback control ";
                case SIG_MBS_ME_COOLMIN: return "Minimum cool setpoint restriction (x10ºC) ";
                case SIG_MBS_ME_COOLMAX: return "Maximum cool setpoint restriction (x10ºC) ";
                case SIG_MBS_ME_HEATMIN: return "Minimum heat setpoint restriction (x10ºC) ";
                case SIG_MBS_ME_HEATMAX: return "Maximum heat setpoint restriction (x10ºC) ";
                case SIG_MBS_ME_AUTOMIN: return "Minimum auto setpoint restriction (x10ºC) ";
                case SIG_MBS_ME_AUTOMAX: return "Maximum auto setpoint restriction (x10ºC) ";
                case SIG_MBS_ME_SETTEMP1: return "Cool/dry/auto(upper) dual temperature setpoint (x10ºC) ";
                case SIG_MBS_ME_SETTEMP1_ATW: return "Heating ATW & HWHP temperature setpoint (x10ºC) ";
                case SIG_MBS_ME_SETTEMP2: return "Heat/auto(lower) dual temperature setpoint (x10ºC) ";
                case SIG_MBS_ME_SETTEMP2_ATW: return "Heating ECO ATW temperature setpoint (x10ºC) ";
                case SIG_MBS_ME_SETTEMP3: return "Auto single temperature setpoint (x10ºC) ";
                case SIG_MBS_ME_SETTEMP3_ATW: return "Hot water ATW & HWHP temperature setpoint (x10ºC) ";
                case SIG_MBS_ME_SETTEMP4: return "Setback upper temperature setpoint (x10ºC) ";
                case SIG_MBS_ME_SETTEMP4_ATW: return "Anti-Freeze ATW temperature setpoint (x10ºC) ";
                case SIG_MBS_ME_SETTEMP5: return "Setback lower temperature setpoint (x10ºC) ";
                case SIG_MBS_ME_SETTEMP5_ATW: return "Cooling ATW temperature setpoint (x10ºC) ";
                case SIG_MBS_ME_ROOMHUMIDTY: return "Room Humidity ";
                case SIG_MBS_ME_BRIGHTNESS: return "Brightness status ";
                case SIG_MBS_ME_OCCUPANCY: return "Occupancy ";
                case SIG_MBS_ME_OUTDOORTEMP: return "Outdoor temperature ";
                case SIG_MBS_ME_FILTERSIGN: return "Filter status ";
                case SIG_MBS_ME_FILTERSIGN_TGR: return "Dirty filter indication reset ";
                default: return "";
            }
        }

        private string GetAllowedValues(int g50id,
                                       int signalSpecIndex, int groupId,
                                       int unitSignal = -1)
        {
            // Group -1 selects the controller-wide value texts. Any unit number selects the alarm
            // range before any group is looked up, so alarm rows never index a group that does not
            // exist.
            if (groupId == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_ME_ALL_COMERR: return "[0-Ok, 1-Communication error]";
                    case SIG_MBS_ME_ALL_W_RESET: return "[1-Reset the errors]";
                    case SIG_MBS_ME_ALL_W_ON: return "[1-Set the groups On]";
                    case SIG_MBS_ME_ALL_W_OFF: return "[1-Set the groups Off]";
                    case SIG_MBS_ME_ALL_W_MODE_IC_AUTO: return "[1-Set Auto Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_IC_HEAT: return "[1-Set Heat Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_IC_DRY: return "[1-Set Dry Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_IC_FAN: return "[1-Set Fan Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_IC_COOL: return "[1-Set Cool Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_IC_SETBACK: return "[1-Set Setback Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_LC_LCAUTO: return "[1-Set LC_Auto Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_LC_HEATREC: return "[1-Set Heat Recovery Mode]";
                    case SIG_MBS_ME_ALL_W_MODE_LC_BYPASS: return "[1-Set Bypass Mode]";
                    case SIG_MBS_ME_ALL_W_FS_IC_AUTO: return "[1-Set Fan Speed Auto]";
                    case SIG_MBS_ME_ALL_W_FS_IC_LOW: return "[1-Set Fan Speed Low]";
                    case SIG_MBS_ME_ALL_W_FS_IC_MID1: return "[1-Set Fan Speed Mid-1]";
                    case SIG_MBS_ME_ALL_W_FS_IC_MID2: return "[1-Set Fan Speed Mid-2]";
                    case SIG_MBS_ME_ALL_W_FS_IC_HIGH: return "[1-Set Fan Speed High]";
                    case SIG_MBS_ME_ALL_W_FS_LC_LOW: return "[1-Set Fan Speed Low]";
                    case SIG_MBS_ME_ALL_W_FS_LC_MID1: return "[1-Set Fan Speed Mid-1]";
                    case SIG_MBS_ME_ALL_W_FS_LC_MID2: return "[1-Set Fan Speed Mid-2]";
                    case SIG_MBS_ME_ALL_W_FS_LC_HIGH: return "[1-Set Fan Speed High]";
                    case SIG_MBS_ME_ALL_W_VANES_AUTO: return "[1-Set Vanes Auto]";
                    case SIG_MBS_ME_ALL_W_VANES_HORIZ: return "[1-Set Vanes Horizontal]";
                    case SIG_MBS_ME_ALL_W_VANES_POS2: return "[1-Set Vanes Position-2]";
                    case SIG_MBS_ME_ALL_W_VANES_POS3: return "[1-Set Vanes Position-3]";
                    case SIG_MBS_ME_ALL_W_VANES_POS4: return "[1-Set Vanes Position-4]";
                    case SIG_MBS_ME_ALL_W_VANES_VERT: return "[1-Set Vanes Vertical]";
                    case SIG_MBS_ME_ALL_W_VANES_SWING: return "[1-Set Vanes Swing]";
                    // The controller-wide setpoint shows the same range text as
                    // SIG_MBS_ME_SETPOINT_OTHER.
                    case SIG_MBS_ME_ALL_W_SETPOINT: return "[5..90 ºC]";
                    default: return "";
                }
            }
            else
            {
                if (unitSignal != -1)
                {
                    return "[0..9999]";
                }
                else
                {
                    // Fan speed texts depend on the group's configured speed count. Any count
                    // other than 2 or 3 gets the four-speed text.
                    MeGroup thisGroup = mExternal.G50List[g50id].Groups[groupId];
                    switch (signalSpecIndex)
                    {
                        case SIG_MBS_ME_ONOFF: return "[0-Off, 1-On]";
                        case SIG_MBS_ME_OPMODE_IC: return "[0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool, 5-Auto Heat, 6-Auto Cool, 7-Setback, 8-Setbackheat, 9-Setbackcool]";
                        case SIG_MBS_ME_OPMODE_LOSS: return "[0-LC_Auto, 1-Heat Recovery, 2-Bypass]";
                        case SIG_MBS_ME_OPMODE_ATW: return "[0-Hot_Water, 1-Heating, 2-Heating_Eco, 3-Anti_Freeze, 4-Cooling]";
                        case SIG_MBS_ME_OPMODE_IC_V4: return "[0-Cool,1-Dry,2-Fan,3-Heat,4-Auto,5-AutoHeat,6-AutoCool,7-SetBack,8-SetbackHeat,9-SetbackCool]";
                        case SIG_MBS_ME_OPMODE_LOSS_V4: return "[7-HeatRecovery, 8-LcAuto, 9-Bypass]";
                        case SIG_MBS_ME_OPMODE_ATW_V4: return "[0-Cooling,1-AntiFreeze,2-HeatingEco,3-Heating,4-HotWater]";
                        case SIG_MBS_ME_FANSPEED_IC:
                            if (thisGroup.FanSpeed == 2)
                            {
                                return "[0-Auto, 1-Low, 2-High]";
                            }
                            else if (thisGroup.FanSpeed == 3)
                            {
                                return "[0-Auto, 1-Low, 2-Mid1, 3-High]";
                            }
                            else
                            {
                                return "[0-Auto, 1-Low, 2-Mid2, 3-Mid1, 4-High]";
                            }
                        case SIG_MBS_ME_FANSPEED_LOSS:
                            if (thisGroup.FanSpeed == 2)
                            {
                                return "[1-Low, 2-High]";
                            }
                            else if (thisGroup.FanSpeed == 3)
                            {
                                return "[1-Low, 2-Mid1, 3-High]";
                            }
                            else
                            {
                                return "[1-Low, 2-Mid2, 3-Mid1, 4-High]";
                            }
                        case SIG_MBS_ME_FANSPEED_V4: return "[0-Low, 1-MedL, 2-MedH, 3-High, 4-Auto]";
                        case SIG_MBS_ME_VANEPOS: return "[0-Auto, 1-Horizontal, 2-Position-2, 3-Position-3, 4-Position-4, 5-Vertical, 6-Swing]";
                        case SIG_MBS_ME_VANEPOS_V4: return "[0-Horizontal, 1-Mid1, 2-Mid2, 3-Vertical, 4-Swing, 5-Auto, 6-Mid3]";
                        case SIG_MBS_ME_SETPOINT_FU: return "[Cool or dry:19..30 ºC; Heat or Auto:17..28 ºC]";
                        case SIG_MBS_ME_SETPOINT_OTHER: return "[5..90 ºC]";
                        case SIG_MBS_ME_AMBTEMP: return "[0.0..99.9]";
                        case SIG_MBS_ME_OPSTATUS_LOSS: return "[0-Off, 1-Low, 2-High]";
                        case SIG_MBS_ME_OPTIME_X100: return "[0..9999]";
                        case SIG_MBS_ME_OPTIME_100: return "[0..99]";
                        case SIG_MBS_ME_ERRORSTATUS: return "[0-No error; 1-Group error]";
                        case SIG_MBS_ME_ERRORCODE: return "[Number of the error code (XXXX)]";
                        case SIG_MBS_ME_ERRORRESET: return "[1-Reset the error]";
                        case SIG_MBS_ME_MODEL: return "[Model of units connected to group ]";
                        case SIG_MBS_ME_DRIVEITEM: return "[0-Allow, 1-Not allow]";
                        case SIG_MBS_ME_MODEITEM: return "[0-Allow, 1-Not allow]";
                        case SIG_MBS_ME_SETTEMPITEM: return "[0-Allow, 1-Not allow]";
                        case SIG_MBS_ME_FILTERITEM: return "[0-Allow, 1-Not allow]";
                        case SIG_MBS_ME_AIRDIRITEM: return "[0-Allow, 1-Not allow]";
                        case SIG_MBS_ME_FANSPEEDITEM: return "[0-Allow, 1-Not allow]";
                        case SIG_MBS_ME_TIMERITEM: return "[0-Allow, 1-Not allow]";
                        case SIG_MBS_ME_SETBACKCTRL: return "[0-Disable, 1-Enable]";
                        case SIG_MBS_ME_COOLMIN: return "[4.5..35ºC]";
                        case SIG_MBS_ME_COOLMAX: return "[4.5..35ºC]";
                        case SIG_MBS_ME_HEATMIN: return "[4.5..35ºC]";
                        case SIG_MBS_ME_HEATMAX: return "[4.5..35ºC]";
                        case SIG_MBS_ME_AUTOMIN: return "[4.5..35ºC]";
                        case SIG_MBS_ME_AUTOMAX: return "[4.5..35ºC]";
                        case SIG_MBS_ME_SETTEMP1: return "[4.5..90ºC]";
                        case SIG_MBS_ME_SETTEMP1_ATW: return "[4.5..90ºC]";
                        case SIG_MBS_ME_SETTEMP2: return "[4.5..90ºC]";
                        case SIG_MBS_ME_SETTEMP2_ATW: return "[4.5..90ºC]";
                        case SIG_MBS_ME_SETTEMP3: return "[4.5..90ºC]";
                        case SIG_MBS_ME_SETTEMP3_ATW: return "[4.5..90ºC]";
                        case SIG_MBS_ME_SETTEMP4: return "[4.5..90ºC]";
                        case SIG_MBS_ME_SETTEMP4_ATW: return "[4.5..90ºC]";
                        case SIG_MBS_ME_SETTEMP5: return "[4.5..90ºC]";
                        case SIG_MBS_ME_SETTEMP5_ATW: return "[4.5..90ºC]";
                        case SIG_MBS_ME_ROOMHUMIDTY: return "[0..100%]";
                        case SIG_MBS_ME_BRIGHTNESS: return "[0: Dark, 1: Bright]";
                        case SIG_MBS_ME_OCCUPANCY: return "[0: Absence, 1:Occupancy]";
                        case SIG_MBS_ME_OUTDOORTEMP: return "[0.0..99.9]";
                        case SIG_MBS_ME_FILTERSIGN: return "[0-Ok, 1-Dirty]";
                        case SIG_MBS_ME_FILTERSIGN_TGR: return "[1: Reset the filter]";
                        default: return "";
                    }
                }
            }
        }
        /// <summary>
        /// Register addresses by mode. In CUSTOM mode a stored user address wins. Otherwise the
        /// address is computed:
        /// </summary>
        private int GetAddressFromSignal(int g50Idx, int groupIdx, int signalSpecIndex, int unitIdx = -1)
        {
            // The store is consulted only in CUSTOM mode. Group rows pass their group index here,
            // and controller-wide rows pass -1.
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM &&
                  AddressesStorer.Contains(signalSpecIndex, groupIdx,
                                            -1, g50Idx, true))
            {
                // Stored addresses are kept as text and converted here. A non-numeric stored value
                // throws.
                return Convert.ToInt32(AddressesStorer.GetAddress(signalSpecIndex, groupIdx,
                                                                    -1, g50Idx, true));
            }
            if (mInternal.AddressMode == MbsAddressMode.V4_COMP)
            {
                return GetAddressFromSignalV4(g50Idx, groupIdx, unitIdx, signalSpecIndex);
            }
            if (groupIdx == -1)
            {
                if (unitIdx == -1)
                {
                    // Controller-wide rows: 30 registers per controller. For example, controller
                    // 1, SIG_MBS_ME_ALL_W_SETPOINT (27) gives 30+27 = 57.
                    return ((g50Idx * 30) + signalSpecIndex);
                }
                else
                {
                    // Alarm rows: controller 0, unit 5 gives 1000+20000+5 = 21005. Controller 1
                    // starts at 22000.
                    return ((g50Idx + 1) * 1000) + 20000 + unitIdx;
                }

            }
            else
            {
                int setpointIndex;
                // Slots 0..37 give each group a 100-register block with room to spare. Paired
                // setpoint and _ATW signals share a slot because a group gets only one of each
                // pair. The _V4 signals fall to the default, but they are generated only in
                // V4_COMP, which returns above.
                switch (signalSpecIndex)
                {
                    case SIG_MBS_ME_ONOFF: setpointIndex = 0; break;
                    case SIG_MBS_ME_OPMODE_IC: setpointIndex = 1; break;
                    case SIG_MBS_ME_OPMODE_LOSS: setpointIndex = 1; break;
                    case SIG_MBS_ME_OPMODE_ATW: setpointIndex = 1; break;
                    case SIG_MBS_ME_FANSPEED_IC: setpointIndex = 2; break;
                    case SIG_MBS_ME_FANSPEED_LOSS: setpointIndex = 2; break;
                    case SIG_MBS_ME_VANEPOS: setpointIndex = 3; break;
                    case SIG_MBS_ME_SETPOINT_FU: setpointIndex = 4; break;
                    case SIG_MBS_ME_SETPOINT_OTHER: setpointIndex = 4; break;
                    case SIG_MBS_ME_AMBTEMP: setpointIndex = 5; break;
                    case SIG_MBS_ME_OPSTATUS_LOSS: setpointIndex = 6; break;
                    case SIG_MBS_ME_OPTIME_X100: setpointIndex = 7; break;
                    case SIG_MBS_ME_OPTIME_100: setpointIndex = 8; break;
                    case SIG_MBS_ME_ERRORSTATUS: setpointIndex = 9; break;
                    case SIG_MBS_ME_ERRORCODE: setpointIndex = 10; break;
                    case SIG_MBS_ME_ERRORRESET: setpointIndex = 11; break;
                    case SIG_MBS_ME_MODEL: setpointIndex = 12; break;
                    case SIG_MBS_ME_DRIVEITEM: setpointIndex = 13; break;
                    case SIG_MBS_ME_MODEITEM: setpointIndex = 14; break;
                    case SIG_MBS_ME_SETTEMPITEM: setpointIndex = 15; break;
                    case SIG_MBS_ME_FILTERITEM: setpointIndex = 16; break;
                    case SIG_MBS_ME_AIRDIRITEM: setpointIndex = 17; break;
                    case SIG_MBS_ME_FANSPEEDITEM: setpointIndex = 18; break;
                    case SIG_MBS_ME_TIMERITEM: setpointIndex = 19; break;
                    case SIG_MBS_ME_SETBACKCTRL: setpointIndex = 20; break;
                    case SIG_MBS_ME_COOLMIN: setpointIndex = 21; break;
                    case SIG_MBS_ME_COOLMAX: setpointIndex = 22; break;
                    case SIG_MBS_ME_HEATMIN: setpointIndex = 23; break;
                    case SIG_MBS_ME_HEATMAX: setpointIndex = 24; break;
                    case SIG_MBS_ME_AUTOMIN: setpointIndex = 25; break;
                    case SIG_MBS_ME_AUTOMAX: setpointIndex = 26; break;
                    case SIG_MBS_ME_SETTEMP1: setpointIndex = 27; break;
                    case SIG_MBS_ME_SETTEMP1_ATW: setpointIndex = 27; break;
                    case SIG_MBS_ME_SETTEMP2: setpointIndex = 28; break;
                    case SIG_MBS_ME_SETTEMP2_ATW: setpointIndex = 28; break;
                    case SIG_MBS_ME_SETTEMP3: setpointIndex = 29; break;
                    case SIG_MBS_ME_SETTEMP3_ATW: setpointIndex = 29; break;
                    case SIG_MBS_ME_SETTEMP4: setpointIndex = 30; break;
                    case SIG_MBS_ME_SETTEMP4_ATW: setpointIndex = 30; break;
                    case SIG_MBS_ME_SETTEMP5: setpointIndex = 31; break;
                    case SIG_MBS_ME_SETTEMP5_ATW: setpointIndex = 31; break;
                    case SIG_MBS_ME_ROOMHUMIDTY: setpointIndex = 32; break;
                    case SIG_MBS_ME_BRIGHTNESS: setpointIndex = 33; break;
                    case SIG_MBS_ME_OCCUPANCY: setpointIndex = 34; break;
                    case SIG_MBS_ME_OUTDOORTEMP: setpointIndex = 35; break;
                    case SIG_MBS_ME_FILTERSIGN: setpointIndex = 36; break;
                    case SIG_MBS_ME_FILTERSIGN_TGR: setpointIndex = 37; break;
                    default: setpointIndex = -1; break;
                }
                // Group rows: 100 registers per group, with 50 groups per controller and groups
                // numbered from 1. For example, controller 0, group 3, ONOFF gives 400. Controller
                // 1, group 0, setpoint gives (50+1)*100+4 = 5104. An unmapped signal gets slot -1,
                // which is the register just below its group's block.
                return (((g50Idx * SIG_MBS_ME_FANSPEED_V4) + (groupIdx + 1)) * 100) + setpointIndex;
            }
        }

        /// <summary>
        /// V4-compatible addresses use the same group block layout as the fixed mode, but a
        /// different slot table, and the mode itself is 1-based. Signals that only exist outside V4
        /// map to slot -1.
        /// </summary>
        private int GetAddressFromSignalV4(int g50Idx, int groupIdx, int unitIdx, int signalSpecIndex)
        {
            if (groupIdx == -1)
            {
                if (unitIdx == -1)
                {
                    // Controller-wide rows: 30 per controller, offset by 1. Controller 0,
                    // ALL_COMERR gives 1, and controller 1 gives 31.
                    return ((g50Idx * SIG_MBS_ME_AUTOMAX) + signalSpecIndex + 1);
                }
                else
                {
                    // Unlike the fixed mode, the controller index is not incremented here.
                    // Controller 0, unit 5 gives 20005.
                    return (g50Idx * 1000) + 20000 + unitIdx;
                }

            }
            else
            {
                int setpointIndex;
                // V4 slot table: On/Off 1, mode 2, setpoint 3, vane 4, fan 5. Example: controller
                // 0, group 0, On/Off gives (0+1)*100+1 = 101; controller 1, group 2,
                // SIG_MBS_ME_FANSPEED_V4 gives (50+3)*100+5 = 5305. The non-V4 mode, fan and vane
                // signals map to -1 and are not generated in this mode.
                switch (signalSpecIndex)
                {
                    case SIG_MBS_ME_ONOFF: setpointIndex = 1; break;
                    case SIG_MBS_ME_OPMODE_IC: setpointIndex = -1; break;
                    case SIG_MBS_ME_OPMODE_LOSS: setpointIndex = -1; break;
                    case SIG_MBS_ME_OPMODE_ATW: setpointIndex = -1; break;
                    case SIG_MBS_ME_OPMODE_IC_V4: setpointIndex = 2; break;
                    case SIG_MBS_ME_OPMODE_LOSS_V4: setpointIndex = 2; break;
                    case SIG_MBS_ME_OPMODE_ATW_V4: setpointIndex = 2; break;
                    case SIG_MBS_ME_FANSPEED_IC: setpointIndex = -1; break;
                    case SIG_MBS_ME_FANSPEED_LOSS: setpointIndex = -1; break;
                    case SIG_MBS_ME_FANSPEED_V4: setpointIndex = 5; break;
                    case SIG_MBS_ME_VANEPOS: setpointIndex = -1; break;
                    case SIG_MBS_ME_VANEPOS_V4: setpointIndex = 4; break;
                    case SIG_MBS_ME_SETPOINT_FU: setpointIndex = 3; break;
                    case SIG_MBS_ME_SETPOINT_OTHER: setpointIndex = 3; break;
                    case SIG_MBS_ME_AMBTEMP: setpointIndex = 14; break;
                    case SIG_MBS_ME_OPSTATUS_LOSS: setpointIndex = 11; break;
                    case SIG_MBS_ME_OPTIME_X100: setpointIndex = 24; break;
                    case SIG_MBS_ME_OPTIME_100: setpointIndex = 25; break;
                    case SIG_MBS_ME_ERRORSTATUS: setpointIndex = 17; break;
                    case SIG_MBS_ME_ERRORCODE: setpointIndex = 26; break;
                    case SIG_MBS_ME_ERRORRESET: setpointIndex = 16; break;
                    case SIG_MBS_ME_MODEL: setpointIndex = 27; break;
                    case SIG_MBS_ME_DRIVEITEM: setpointIndex = 7; break;
                    case SIG_MBS_ME_MODEITEM: setpointIndex = 8; break;
                    case SIG_MBS_ME_SETTEMPITEM: setpointIndex = 9; break;
                    case SIG_MBS_ME_FILTERITEM: setpointIndex = 10; break;
                    case SIG_MBS_ME_AIRDIRITEM: setpointIndex = 28; break;
                    case SIG_MBS_ME_FANSPEEDITEM: setpointIndex = 29; break;
                    case SIG_MBS_ME_TIMERITEM: setpointIndex = 30; break;
                    case SIG_MBS_ME_SETBACKCTRL: setpointIndex = 31; break;
                    case SIG_MBS_ME_COOLMIN: setpointIndex = 32; break;
                    case SIG_MBS_ME_COOLMAX: setpointIndex = 33; break;
                    case SIG_MBS_ME_HEATMIN: setpointIndex = 34; break;
                    case SIG_MBS_ME_HEATMAX: setpointIndex = 35; break;
                    case SIG_MBS_ME_AUTOMIN: setpointIndex = 36; break;
                    case SIG_MBS_ME_AUTOMAX: setpointIndex = 37; break;
                    case SIG_MBS_ME_SETTEMP1: setpointIndex = 19; break;
                    case SIG_MBS_ME_SETTEMP1_ATW: setpointIndex = 38; break;
                    case SIG_MBS_ME_SETTEMP2: setpointIndex = 20; break;
                    case SIG_MBS_ME_SETTEMP2_ATW: setpointIndex = 39; break;
                    case SIG_MBS_ME_SETTEMP3: setpointIndex = 40; break;
                    case SIG_MBS_ME_SETTEMP3_ATW: setpointIndex = 41; break;
                    case SIG_MBS_ME_SETTEMP4: setpointIndex = 42; break;
                    case SIG_MBS_ME_SETTEMP4_ATW: setpointIndex = 43; break;
                    case SIG_MBS_ME_SETTEMP5: setpointIndex = 44; break;
                    case SIG_MBS_ME_SETTEMP5_ATW: setpointIndex = 45; break;
                    case SIG_MBS_ME_ROOMHUMIDTY: setpointIndex = 46; break;
                    case SIG_MBS_ME_BRIGHTNESS: setpointIndex = 47; break;
                    case SIG_MBS_ME_OCCUPANCY: setpointIndex = 48; break;
                    case SIG_MBS_ME_OUTDOORTEMP: setpointIndex = 49; break;
                    case SIG_MBS_ME_FILTERSIGN: setpointIndex = 12; break;
                    case SIG_MBS_ME_FILTERSIGN_TGR: setpointIndex = 15; break;
                    default: setpointIndex = -1; break;
                }
                return (((g50Idx * SIG_MBS_ME_FANSPEED_V4) + (groupIdx + 1)) * 100) + setpointIndex;
            }
        }

        public override List<int> GetListVisibleCols()
        {
            List<int> indexesVisible = new List<int>();
            int numColumns = 0;
            // numColumns is passed by value and is still 0 here. The external call gets the offset
            // mInternal.ColumnsCount.
            mInternal.GetVisibleColumns(indexesVisible, numColumns);
            numColumns = numColumns + mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(indexesVisible, numColumns);
            return indexesVisible;
        }

        /// <summary>
        /// Conversion headers are added only when ConversionsEnabled is true, the same condition
        /// under which PopulateExtraParameters adds their cells.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> columnHeaders = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                columnHeaders.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return columnHeaders;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBS form = (frmInternalMBS)_form;
            mInternal.LoadFormOptions(form);
        }

        /// <summary>
        /// _mComm is whatever InitializeExternalComms last stored.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMe form = (frmExternalMe)_form;
            mExternal.LoadFormOptions(form, _mComm);
        }

        /// <summary>
        /// Stores the comm object for later form loads and starts the form's communication with it.
        /// It then passes the current MaxControllers and MaxGroups, which UpdateProjectLicense
        /// sets.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMe frmExt = (frmExternalMe)frmExternal;
            _mComm = commObject;
            frmExt.InitializeComms(_mComm);
            frmExt.InitializeLicense(mExternal.MaxControllers, mExternal.MaxGroups);
        }

        /// <summary>
        /// Write permission is asked of each protocol with the same row index.
        /// </summary>
        public override bool CheckWriteEnabledInternal(int index) { return mInternal.GetWriteEnabled(index); }
        public override bool CheckWriteEnabledExternal(int index) { return mExternal.GetWriteEnabled(index); }

        /// <summary>
        /// Hides cb_autoBacName and b_autoEnumBacInstance and routes the register auto-enumeration
        /// request to AutoEnumRegister.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += new EventHandler<MyEventArgs>(AutoEnumRegister);
            return stuControl;
        }
        /// <summary>
        /// Renumbers the selected registers, then stores each affected row's address so a later
        /// rebuild keeps it. Nothing is stored if the internal renumbering rejects the request.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            // The sender carries the start value and the increment, and the selected cells arrive
            // as Args[0].
            AutoEnumStruct args = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mInternal.AutoEnumRegisters(args.StartIndex, args.Increment, selectedCells))
            {
                return;
            }

            // Each selected cell stores its own row, so a row with two selected cells is stored
            // twice with the same values.
            foreach (DataGridViewCell selectedCell in selectedCells)
            {
                // Cell 0 holds the 1-based config id.
                StoreUserAddress(Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1);
            }

            UpdateNeedSave(sender, e);
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowChange = true;
            // Column indexes from ColumnsCount onward belong to Me and are passed unchanged, not
            // rebased. Columns beyond both protocols always allow multi-change.
            if (columnIndex < mInternal.ColumnsCount)
                allowChange = mInternal.CheckColumnMultiselect(columnIndex);
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                allowChange = mExternal.CheckColumnMultiselect(columnIndex);

            return allowChange;
        }

        /// <summary>
        /// Every object counts as enabled at project level, so CheckObjects filters rows only by
        /// the Modbus IsEnabled flag.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        /// <summary>
        /// Only the Modbus side is asked, and no Me-side value rule is applied here.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;

            return true;
        }

        /// <summary>
        /// The rows are fixed: the row set comes only from controller and group setup, in line with
        /// IsRemovableRow returning false.
        /// </summary>
        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool AllowCheckProject()
        {
            return true;
        }

        /// <summary>
        /// Because this returns false, PopulateSignalsGridView adds no conversion cells and
        /// GetSpecificColumnHeaders adds no conversion headers.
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
        /// Builds the Me tooltip from the row's signal index, group type and unit id, passing -1 as
        /// the last argument.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            MeObject meObj = new MeObject(mExternal.MeObjects[objIndex]);
            MEGroupType meGroupType;
            // Controller-wide rows have no group. They use the IC value texts.
            if (meObj.GroupID != -1)
            {
                meGroupType = mExternal.G50List[meObj.G50ID].Groups[meObj.GroupID].Type;
            }
            else
            {
                meGroupType = MEGroupType.IC;
            }

            return JalvirixMe.GetSignalAllowedValues(meObj.SignalIndex,
                                                                 meGroupType,
                                                                 meObj.UnitID, -1);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            MeObject meObj = new MeObject(mExternal.MeObjects[objIndex]);

            // Uses the Me row's controller, signal and group to rebuild the same allowed-value
            // text that appears in the Modbus description.
            return GetAllowedValues(meObj.G50ID, meObj.SignalSpecIndex, meObj.GroupID, meObj.UnitID);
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
        /// Rebuilds every row from the controller setup, then copies the user's enable flags (and
        /// addresses, in CUSTOM mode) back onto rows that match. Rows with no match fall back to
        /// generated defaults. Conversions are reset first because the new rows refer to them by
        /// id.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            // ToList creates new lists holding the same object references, so clearing MbsObjects
            // and MeObjects next does not empty these snapshots.
            List<MbsObject> userMBSObjects = mInternal.MbsObjects.ToList();
            List<MeObject> userMEObjects = mExternal.MeObjects.ToList();
            mInternal.MbsObjects.Clear();
            mExternal.MeObjects.Clear();
            // Only controllers with at least one enabled group are regenerated. Saved rows of
            // other controllers therefore find no match and are dropped by RestoreUserConfig.
            InitializeControllers();
            RestoreUserConfig(userMBSObjects, userMEObjects);
        }


        /// <summary>
        /// Matches on the full Me identity (controller, group, unit, indoor flag, signal index and
        /// spec index), not on position, because regeneration can shift rows. Unmatched user rows
        /// are dropped without notice. Where several rows match, only the first one is updated.
        /// </summary>
        private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<MeObject> _userMEObjects)
        {
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                // FindIndex returns the first match only. _userMEObjects[i] is read for every
                // Modbus entry, so both snapshot lists must have the same length.
                int idx = mExternal.MeObjects.FindIndex(x =>
                    x.GroupID == _userMEObjects[i].GroupID &&
                    x.UnitID == _userMEObjects[i].UnitID &&
                    x.IsIndoorSignal == _userMEObjects[i].IsIndoorSignal &&
                    x.SignalIndex == _userMEObjects[i].SignalIndex &&
                    x.SignalSpecIndex == _userMEObjects[i].SignalSpecIndex &&
                    x.G50ID == _userMEObjects[i].G50ID);
                if (idx != -1)
                {
                    // Only the Modbus object is replaced, and the regenerated Me object at idx is
                    // kept as created. Everything except IsEnabled (and Address in CUSTOM mode)
                    // comes from the regenerated row.
                    MbsObject userConfig = new MbsObject(mInternal.MbsObjects[idx])
                    {
                        IsEnabled = _userMBSObjects[i].IsEnabled,
                    };
                    // In FIXED and V4 modes the address always comes from the formula, so old
                    // addresses are ignored.
                    if (mInternal.AddressMode == MbsAddressMode.CUSTOM)
                    {
                        userConfig.Address = _userMBSObjects[i].Address;
                    }
                    mInternal.MbsObjects[idx] = userConfig;
                }
            }
        }

        /// <summary>
        /// Regenerates every controller that has at least one enabled group, in controller order.
        /// Controller 0 is rebuilt at the top; every other controller is appended at the end of the
        /// list.
        /// </summary>
        private void InitializeControllers()
        {
            // Example: with two controllers where only controller 1 has an enabled group,
            // controller 0 is skipped, and controller 1's rows are deleted and appended at the end
            // of the list.
            for (int i = 0; i < mExternal.G50List.Count; i++)
            {
                bool beenEnabled = false;
                foreach (MeGroup tmpGroup in mExternal.G50List[i].Groups)
                {
                    if (tmpGroup.Enabled)
                        beenEnabled = true;
                }

                if (beenEnabled)
                {
                    // Rows are deleted highest ConfigID first, so the renumbering in DeleteObject
                    // does not shift rows that are still waiting to be deleted.
                    foreach (MeObject selectedObject in mExternal.MeObjects.Where(x => x.G50ID == i).OrderByDescending(x => x.ConfigID).ToList())
                    {
                        DeleteObject(selectedObject.ConfigID);
                    }
                    int idToAdd;
                    if (i == 0)
                        idToAdd = 0;
                    else
                        idToAdd = mExternal.MeObjects.Count;
                    // As in ModifyController, controller 0 is rebuilt at position 0 and every
                    // later controller is appended after all existing rows.
                    CreateControllerSignals(mExternal.G50List[i], idToAdd);
                    for (int j = 0; j < mExternal.G50List[i].Groups.Count; j++)
                    {
                        if (mExternal.G50List[i].Groups[j].Enabled)
                            CreateGroupSignals(mExternal.G50List[i], i, j + 1);
                    }
                    // Alarm rows are added after the groups, so they land after the controller's
                    // last group row.
                    if (mExternal.G50List[i].AddErrorSignals)
                    {
                        CreateErrorSignals(mExternal.G50List[i], i);
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// Conversion ids are list positions. The ids used in CreateSignalsWithParams (0 and
        /// 12..22) depend on this order. Each LUT_REMAP entry's third argument selects a remap
        /// table below, for example id 12 uses table 10.
        /// </summary>
        public void InitializeConversions()
        {
            // Both lists are cleared first, so the positions below are the conversion ids. A
            // second call produces the same ids instead of appending duplicates.
            mOperations.Clear();
            mFilters.Clear();

            //1
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, 1, 1));
            //2
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.ARITH, -2, 1));
            //3
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 0, 0));
            //4
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 1, 0));
            //5
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 2, 0));
            //6
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 3, 0));
            //7
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 4, 0));
            //8
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 5, 0));
            //9
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 6, 0));
            //10
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LUT_REMAP, 7, 0));
            //11
            mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.LUT_REMAP, 8, 0));
            //12
            mOperations.Add(JalvirixConversion.CreateConversion(11, ConversionType.LUT_REMAP, 9, 0));
            //13
            mOperations.Add(JalvirixConversion.CreateConversion(12, ConversionType.LUT_REMAP, 10, 0));
            //14
            mOperations.Add(JalvirixConversion.CreateConversion(13, ConversionType.LUT_REMAP, 11, 0));
            //15
            mOperations.Add(JalvirixConversion.CreateConversion(14, ConversionType.LUT_REMAP, 12, 0));
            //16
            mOperations.Add(JalvirixConversion.CreateConversion(15, ConversionType.LUT_REMAP, 13, 0));
            //17
            mOperations.Add(JalvirixConversion.CreateConversion(16, ConversionType.LUT_REMAP, 14, 0));
            //18
            mOperations.Add(JalvirixConversion.CreateConversion(17, ConversionType.LUT_REMAP, 15, 0));
            //19
            mOperations.Add(JalvirixConversion.CreateConversion(18, ConversionType.LUT_REMAP, 16, 0));
            //20
            mOperations.Add(JalvirixConversion.CreateConversion(19, ConversionType.LUT_REMAP, 17, 0));
            //21
            mOperations.Add(JalvirixConversion.CreateConversion(20, ConversionType.LUT_REMAP, 18, 0));
            //22
            mOperations.Add(JalvirixConversion.CreateConversion(21, ConversionType.LUT_REMAP, 19, 0));
            //23
            mOperations.Add(JalvirixConversion.CreateConversion(22, ConversionType.LUT_REMAP, 20, 0));
            
            // Tables 0..9 each hold one entry that maps input 1 to an output equal to the table
            // number. They serve the controller-wide command rows through conversions 2..11.
            // Example: SIG_MBS_ME_ALL_W_MODE_IC_COOL uses conversion 6, which selects table 4 and
            // maps 1 to 4, the Cool value in the non-V4 IC mode text.
            mRemappings.Clear();
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 1, 0, 0,
                new float[] { 1 },
                new float[] { 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 1, 0, 0,
               new float[] { 1 },
               new float[] { 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 1, 0, 0,
               new float[] { 1 },
               new float[] { 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0, 0,
               new float[] { 1 },
               new float[] { 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 1, 0, 0,
               new float[] { 1 },
               new float[] { 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0, 0,
               new float[] { 1 },
               new float[] { 5 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 1, 0, 0,
               new float[] { 1 },
               new float[] { 6 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 1, 0, 0,
              new float[] { 1 },
              new float[] { 7 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(8, 1, 0, 0,
              new float[] { 1 },
              new float[] { 8 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(9, 1, 0, 0,
              new float[] { 1 },
              new float[] { 9 }));
            // Table 10 maps a value of 0 to 4, 1 to 2, 3 to 1 and 4 to 0. Values 5..9 map to
            // themselves.
            mRemappings.Add(JalvirixConversion.CreateRemapping(10, 10, 0, 0,
               new float[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 },
               new float[] { 4, 2, 3, 1, 0, 5, 6, 7, 8, 9 }));
            // Table 11 has three entries: 7 maps to 1, 8 to 0 and 9 to 2.
            mRemappings.Add(JalvirixConversion.CreateRemapping(11, 3, 0, 0,
               new float[] { 7, 8, 9 },
               new float[] { 1, 0, 2 }));
            // Table 12 is used by conversion 14, the V4 ATW mode row, and reverses 0..4. V4 value
            // 0 (Cooling) maps to 4, which is Cooling in the non-V4 ATW text, and 4 (HotWater)
            // maps to 0. Tables 10 and 11 above follow the same pattern for IC and LC modes:
            // inputs follow the V4 texts and outputs the non-V4 texts.
            mRemappings.Add(JalvirixConversion.CreateRemapping(12, 5, 0, 0,
               new float[] { 0, 1, 2, 3, 4 },
               new float[] { 4, 3, 2, 1, 0 }));
            // Table 13 is used by conversion 15, the V4 fan row. V4 value 0 (Low) maps to 1 and 4
            // (Auto) maps to 0, which are Low and Auto in the four-speed IC text.
            mRemappings.Add(JalvirixConversion.CreateRemapping(13, 5, 0, 0,
              new float[] { 0, 1, 2, 3, 4 },
              new float[] { 1, 2, 3, 4, 0 }));
            // Table 14 is used by conversion 16, the V4 vane row. V4 value 0 (Horizontal) maps to
            // 1, 5 (Auto) to 0, and 6 (Mid3) to 4 (Position-4), all in the non-V4 vane text.
            mRemappings.Add(JalvirixConversion.CreateRemapping(14, 7, 0, 0,
              new float[] { 0, 1, 2, 3, 4, 5, 6 },
              new float[] { 1, 2, 3, 5, 6, 0, 4 }));
            // Tables 15..20 serve the non-V4 fan rows through conversions 17..22. Table 15 is for
            // four-speed IC and FU groups and maps 0..4 to themselves.
            mRemappings.Add(JalvirixConversion.CreateRemapping(15, 5, 0, 0,
             new float[] { 0, 1, 2, 3, 4 },
             new float[] { 0, 1, 2, 3, 4 }));
            // Table 16 is for three-speed IC and FU groups and maps 0,1,2,3 to 0,1,3,4. Mid1 (2 in
            // the three-speed text) maps to 3, and High (3) maps to 4, the High value of the
            // four-speed text.
            mRemappings.Add(JalvirixConversion.CreateRemapping(16, 4, 0, 0,
             new float[] { 0, 1, 2, 3 },
             new float[] { 0, 1, 3, 4 }));
            // Table 17 is for two-speed IC and FU groups. High (2 in the two-speed text) maps to
            // 4.
            mRemappings.Add(JalvirixConversion.CreateRemapping(17, 3, 0, 0,
             new float[] { 0, 1, 2 },
             new float[] { 0, 1, 4 }));
            // Table 18 is for four-speed LC groups and maps 1..4 to themselves. The LC texts have
            // no Auto value, so 0 is not listed.
            mRemappings.Add(JalvirixConversion.CreateRemapping(18, 4, 0, 0,
             new float[] { 1, 2, 3, 4 },
             new float[] { 1, 2, 3, 4 }));
            // Table 19 is for three-speed LC groups. Mid1 (2) maps to 3, and High (3) maps to 4.
            mRemappings.Add(JalvirixConversion.CreateRemapping(19, 3, 0, 0,
             new float[] { 1, 2, 3 },
             new float[] { 1, 3, 4 }));
            // Table 20 is for two-speed LC groups. High (2) maps to 4.
            mRemappings.Add(JalvirixConversion.CreateRemapping(20, 2, 0, 0,
             new float[] { 1, 2},
             new float[] { 1, 4 }));
        }

        /// <summary>
        /// Draws a separator where the controller or the group changes from the previous row.
        /// objIndex equal to the row count means there is no row, so no border.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // Example: between controller 0's last general row (GroupID -1) and its first
                // group row (GroupID 0), the group test returns true, so a border separates them.
                if (objIndex == mExternal.MeObjects.Count)
                    return false;
                if (mExternal.MeObjects[objIndex].G50ID != mExternal.MeObjects[lastIndex].G50ID)
                    return true;
                if (mExternal.MeObjects[objIndex].GroupID != mExternal.MeObjects[lastIndex].GroupID)
                    return true;
                else return false;
            }
            catch (Exception ex)
            {
                // Any index error is logged and treated as no border.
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
        /// Columns are rebased before validation on the Me side, so mExternal sees 0-based indexes.
        /// Columns beyond both protocols are always accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation validation;
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validation);
            if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validation);
            return true;
        }

        /// <summary>
        /// A row is hidden when it is disabled on either side, the same pair test that
        /// GetActiveSignals counts. objCfgId indexes both lists.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.MeObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        #region Excel Tab
        public override bool ImportAvailable()
        {
            return true;
        }

        /// <summary>
        /// Import only copies enable flags (and addresses in CUSTOM mode) onto existing rows that
        /// match. It never adds or removes rows, which fits the fixed row set.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                List<MbsObject> userMBSObjects = new List<MbsObject>();
                List<MeObject> userMEObjects = new List<MeObject>();

                //PopulateProjectFromDataGridView
                for (int i = 0; i < excelRows.Count; i++)
                {
                    // Row extraction starts from the current list counts, and the extracted
                    // objects are used only to match and copy values.
                    userMBSObjects.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.MbsObjects.Count, false,false, true));
                    // Me cells are read from mInternal.ColumnsCount onward, the same offset the
                    // grid uses.
                    userMEObjects.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, mExternal.MeObjects.Count, false));
                }
                // Matching uses the Me identity fields, so Excel rows whose identity matches no
                // existing row are ignored.
                RestoreUserConfig(userMBSObjects, userMEObjects);
                //call update grid
                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("PopulateProjectFromDataGridView", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates the Modbus part first, and stops if it has an error. The Me part also receives
        /// the two cells after the protocol columns: the spec index and signal index columns added
        /// for export. The most severe result wins, relying on the RowValidation enum being ordered
        /// by severity.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation validation;

            DataGridViewRow tempRow = new DataGridViewRow();

            // Each cell is cloned with its value and the clone is made editable. The source row is
            // not changed.
            for (var j = 0; j < mInternal.GetInternalCols().Count; j++)
            {
                DataGridViewCell cell = (DataGridViewCell)row.Cells[j].Clone();
                cell.Value = row.Cells[j].Value;
                tempRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }
            // An ERROR from the Modbus part returns at once, and the Me part is not checked.
            validation = mInternal.CheckThisExcelRow(tempRow, out errorMessage);
            if (validation != RowValidation.ERROR)
            {
                tempRow = new DataGridViewRow();

                for (var j = mInternal.GetInternalCols().Count; j < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; j++)
                {
                    DataGridViewCell cell = (DataGridViewCell)row.Cells[j].Clone();
                    cell.Value = row.Cells[j].Value;
                    tempRow.Cells.Add(cell);
                    cell.ReadOnly = false;
                }
                DataGridViewCell tmpCell = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                tmpCell.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                tempRow.Cells.Add(tmpCell);
                tmpCell.ReadOnly = false;

                tmpCell = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                tmpCell.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                tempRow.Cells.Add(tmpCell);
                tmpCell.ReadOnly = false;

                RowValidation validationExt = mExternal.CheckThisExcelRow(tempRow, out string errorMessEx);
                if (validationExt > validation)
                {
                    errorMessage = errorMessEx;
                    return validationExt;
                }
                // conversions
                RowValidation confValid = CheckConversionRowIntegrity(row);
                // The conversion result is compared with the Me result, not with the Modbus
                // result, and is returned with the current errorMessage.
                if (confValid > validationExt)
                {
                    return confValid;
                }
            }

            return validation;
        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            values = new List<string>();
            values.Add("Sig Specific Index");
            values.Add("Sig Internal Index");
            return true;
        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            values = new List<string>();
            // These two exported values must stay in the same order as the headers in
            // AddSpecificExcelColumnValues.
            values.Add(mExternal.MeObjects[signalIndex].SignalSpecIndex.ToString());
            values.Add(mExternal.MeObjects[signalIndex].SignalIndex.ToString());
            return true;
        }
        #endregion

        public override int[] GetInternalIdxToHide()
        {
            return new int[] { 8 };
        }

        #region Initial Screen setup

        public override bool HasGatewayImage
        {
            get { return true; }
        }

        public override bool HasModelSelector
        {
            get { return true; }
        }

        public override bool HasGatewayInformation
        {
            get { return true; }
        }
        public override bool HasSupportedLicenses
        {
            get { return true; }
        }
        public override bool HasSupportedOrderCodes
        {
            get { return true; }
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
                return new[] { "*Some extra features are only available for S700 products" };
            }
        }
        /// <summary>
        /// The licence strings come from mExternal for the KTS platform.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new[] { "INMBSMITxxxCvoo" };
        }
        #endregion
    }
}
