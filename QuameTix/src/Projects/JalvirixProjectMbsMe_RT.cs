/*
 * Adapts a Modbus slave register table (the internal side) to an ME group/unit controller side
 * (the external side) and feeds both to a shared signals grid. The two object lists,
 * mInternal.MbsObjects and mExternal.MeObjects, are kept aligned by index: row i of the grid, row
 * i of each list and the first-cell number i+1 all refer to the same signal. PreXBLActions must
 * run before the XBL node builders. It builds the enabled, address-sorted object lists,
 * cross-links them, sets up an optional energy-meter protocol (binary inputs or Modbus master) and
 * fills the conversion table. Grid rows are split back into the two lists on edit, and license
 * text sets the group and controller limits that bound the object count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.ME;
using QuameTix.Protocols.MB.External;
using QuameTix.Common_classes.Models.Consumption;
using System.Drawing;
using QuameTix.Properties;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsMe_RT : IntesisProject
    {

        #region signals for MBS-FCU\VRF

        /// <summary>
        /// Index constants for the first signal block; values run 0 to 29 without gaps, and the two
        /// values marked backward keep their slots in the sequence.
        /// </summary>
        public const int SIG_MBS_ME_ALL_COMERR = 0;
        public const int SIG_MBS_ME_ALL_W_RESET = 1;
        public const int SIG_MBS_ME_ALL_W_ON = 2;
        public const int SIG_MBS_ME_ALL_W_OFF = 3;
        public const int SIG_MBS_ME_ALL_W_MODE_IC_AUTO = 4;
        public const int SIG_MBS_ME_ALL_W_MODE_IC_HEAT = 5;
        public const int SIG_MBS_ME_ALL_W_MODE_IC_DRY = 6;
        public const int SIG_MBS_ME_ALL_W_MODE_IC_FAN = 7;
        public const int SIG_MBS_ME_ALL_W_MODE_IC_COOL = 8;
        public const int SIG_MBS_ME_ALL_W_MODE_IC_SETBACK = 9;
        public const int SIG_MBS_ME_ALL_W_MODE_LC_LCAUTO = 10;
        public const int SIG_MBS_ME_ALL_W_MODE_LC_HEATREC = 11; //backward
        public const int SIG_MBS_ME_ALL_W_MODE_LC_BYPASS = 12;  //backward
        public const int SIG_MBS_ME_ALL_W_FS_IC_AUTO = 13;
        public const int SIG_MBS_ME_ALL_W_FS_IC_LOW = 14;
        public const int SIG_MBS_ME_ALL_W_FS_IC_MID1 = 15;
        public const int SIG_MBS_ME_ALL_W_FS_IC_MID2 = 16;
        public const int SIG_MBS_ME_ALL_W_FS_IC_HIGH = 17;
        public const int SIG_MBS_ME_ALL_W_FS_LC_LOW = 18;
        public const int SIG_MBS_ME_ALL_W_FS_LC_HIGH = 19;
        public const int SIG_MBS_ME_ALL_W_VANES_AUTO = 20;
        public const int SIG_MBS_ME_ALL_W_VANES_HORIZ = 21;
        public const int SIG_MBS_ME_ALL_W_VANES_POS2 = 22;
        public const int SIG_MBS_ME_ALL_W_VANES_POS3 = 23;
        public const int SIG_MBS_ME_ALL_W_VANES_POS4 = 24;
        public const int SIG_MBS_ME_ALL_W_VANES_VERT = 25;
        public const int SIG_MBS_ME_ALL_W_VANES_SWING = 26;
        public const int SIG_MBS_ME_ALL_W_SETPOINT = 27; // previously 41
        public const int SIG_MBS_ME_ALL_W_FS_LC_MID1 = 28;
        public const int SIG_MBS_ME_ALL_W_FS_LC_MID2 = 29;

        /// <summary>
        /// Second index block, starting again at 0, so its values overlap those of the block above
        /// and a bare number does not show which block it belongs to.
        /// </summary>
        public const int SIG_MBS_ME_ONOFF = 0;
        public const int SIG_MBS_ME_OPMODE_IC = 1;
        public const int SIG_MBS_ME_OPMODE_LOSS = 2;
        public const int SIG_MBS_ME_OPMODE_ATW = 3;
        public const int SIG_MBS_ME_FANSPEED_IC = 4;
        public const int SIG_MBS_ME_FANSPEED_LOSS = 5;
        public const int SIG_MBS_ME_VANEPOS = 6;
        public const int SIG_MBS_ME_SETPOINT_FU = 7;
        public const int SIG_MBS_ME_SETPOINT_OTHER = 8;
        public const int SIG_MBS_ME_AMBTEMP = 9;
        public const int SIG_MBS_ME_OPSTATUS_LOSS = 10;
        public const int SIG_MBS_ME_OPTIME_X100 = 11;
        public const int SIG_MBS_ME_OPTIME_100 = 12;
        public const int SIG_MBS_ME_ERRORSTATUS = 13;
        public const int SIG_MBS_ME_ERRORCODE = 14;
        public const int SIG_MBS_ME_ERRORRESET = 15;
        public const int SIG_MBS_ME_MODEL = 16;
        public const int SIG_MBS_ME_DRIVEITEM = 17;
        public const int SIG_MBS_ME_MODEITEM = 18;
        public const int SIG_MBS_ME_SETTEMPITEM = 19;
        public const int SIG_MBS_ME_FILTERITEM = 20;
        public const int SIG_MBS_ME_AIRDIRITEM = 21;
        public const int SIG_MBS_ME_FANSPEEDITEM = 22;
        public const int SIG_MBS_ME_TIMERITEM = 23;
        public const int SIG_MBS_ME_SETBACKCTRL = 24;
        public const int SIG_MBS_ME_COOLMIN = 25;
        public const int SIG_MBS_ME_COOLMAX = 26;
        public const int SIG_MBS_ME_HEATMIN = 27;
        public const int SIG_MBS_ME_HEATMAX = 28;
        public const int SIG_MBS_ME_AUTOMIN = 29;
        public const int SIG_MBS_ME_AUTOMAX = 30;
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
        public const int SIG_MBS_ME_ROOMHUMIDTY = 41;
        public const int SIG_MBS_ME_BRIGHTNESS = 42;
        public const int SIG_MBS_ME_OCCUPANCY = 43;
        public const int SIG_MBS_ME_OUTDOORTEMP = 44;
        public const int SIG_MBS_ME_FILTERSIGN = 45;
        public const int SIG_MBS_ME_FILTERSIGN_TGR = 46;
        /// <summary>
        /// Negative marker value outside every index range in this region.
        /// </summary>
        public const int SIG_MBS_ME_NOINDEX = -1;

        /// <summary>
        /// V4 variants continue the second block's numbering after 46, at 47 to 51.
        /// </summary>
        public const int SIG_MBS_ME_OPMODE_IC_V4 = 47;
        public const int SIG_MBS_ME_OPMODE_LOSS_V4 = 48;
        public const int SIG_MBS_ME_OPMODE_ATW_V4 = 49;
        public const int SIG_MBS_ME_FANSPEED_V4 = 50;
        public const int SIG_MBS_ME_VANEPOS_V4 = 51;


        /// <summary>
        /// Consumption indices continue from 52 to 60 and are private to this class.
        /// </summary>
        private const int SIG_MBS_ME_CONS_YESTERDAY = 52;
        private const int SIG_MBS_ME_CONS_TODAY = 53;
        private const int SIG_MBS_ME_CONS_TOTAL = 54;
        private const int SIG_MBS_ME_CONS_YESTERDAY_HEAT = 55;
        private const int SIG_MBS_ME_CONS_TODAY_HEAT = 56;
        private const int SIG_MBS_ME_CONS_TOTAL_HEAT = 57;
        private const int SIG_MBS_ME_CONS_YESTERDAY_COOL = 58;
        private const int SIG_MBS_ME_CONS_TODAY_COOL = 59;
        private const int SIG_MBS_ME_CONS_TOTAL_COOL = 60;

        /// <summary>
        /// Both error-code constants share the value 0.
        /// </summary>
        public const int SIG_MBS_ME_IU_ERRORCODE = 0;
        public const int SIG_MBS_ME_OU_ERRORCODE = 0;
        #endregion
        public QuameTix.Protocols.MB.Internal.InternalMbs mInternal { get; set; }
        public QuameTix.Protocols.ME.ExternalME mExternal { get; set; }
        /// <summary>
        /// Created only inside PreXBLActions, when consumption metering uses binary inputs; stays
        /// null until then.
        /// </summary>
        private QuameTix.Protocols.BI.ExternalBinaryInputs mExtraBI = null;
        /// <summary>
        /// Created only inside PreXBLActions, when consumption metering uses a Modbus master.
        /// </summary>
        private QuameTix.Protocols.MB.External.ExternalMbm mExtraMBM = null;

        private SelroTor.V6CommObject _mComm = null;
        private QuameTix.Protocols.MB.Internal.frmInternalMBS internalForm;

        public override event EventHandler UpdateSignalsGridView;

        public override event EventHandler UpdateThisSignalGridView;

        public override event EventHandler UpdateNeedSave;

        public override event EventHandler StopUpdateSignalsGridView;

        public override event EventHandler AutoEnumColMainHandler;

        public override event EventHandler UpdateColumnNameGridView;

        public override AppId ApplicationID => AppId.ME_AC_MBS;
        public override PlatformGw Platform => PlatformGw.RT_AIR;

        /// <summary>
        /// Subscribes to the internal protocol's grid events so its refresh, single-cell update and
        /// auto-enumeration requests are re-raised through this project's own events.
        /// </summary>
        public JalvirixProjectMbsMe_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();

            mInternal = new QuameTix.Protocols.MB.Internal.InternalMbs(false, initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            mExternal = new QuameTix.Protocols.ME.ExternalME(initializeForm);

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
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Picks the builder by ExternalExtraProtocol, which PreXBLActions sets at the same time it
        /// creates the matching extra object, so this call depends on PreXBLActions having run
        /// first.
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
        /// Rebuilds every derived structure from scratch in a fixed order: meter enabling, enabled
        /// object lists, sorting, cross-linking, extra structures, conversions, then the final
        /// ME-based IDs. Any exception is logged and reported through messageError with a false
        /// result.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Clear conversion table
                ProjectLinkTable.ClearTable();

                // Enable/Disable energy meters depending on previous Habilitation of Unit/Grups
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
                // A meter is enabled only when some assignment names its index and lists at least
                // one unit. For example, with three meters and one assignment for meter 1 with two
                // units, meter 1 is enabled and meters 0 and 2 are disabled.
                if (mExternal.ConsumptionFunc.Enabled && (mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS))
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    mExtraBI = new ExternalBinaryInputs();
                    mExtraBI.EnabledEnergyMeterList = new List<Common_classes.Models.Consumption.EnergyMeter>();
                    int meterIdx = 0;
                    foreach (var meter in mExternal.ConsumptionFunc.Meters)
                    {
                        // Get selected units
                        var assignment = mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0);
                        if (assignment == true)
                        {
                            meter.Enabled = true;
                        }
                        else
                        {
                            meter.Enabled = false;
                        }
                        // The copy is taken after Enabled is set, so the list holds each meter's
                        // state from this pass, disabled meters included.
                        mExtraBI.EnabledEnergyMeterList.Add(new Common_classes.Models.Consumption.EnergyMeter(meter));
                        meterIdx++;
                    }
                }
                else if (mExternal.ConsumptionFunc.Enabled && (mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUS_MASTER))
                {
                    // The Modbus master path only sets Enabled on each meter; its object list
                    // stays empty here and is filled later by InitializeExtraMBMStructure.
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS);
                    mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
                    int meterIdx = 0;
                    foreach (var meter in mExternal.ConsumptionFunc.Meters)
                    {
                        // Get selected units
                        var assignment = mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0);
                        if (assignment == true)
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

                // Initialize the MBS list with the enabled objects
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                // Initialize the ME list with the enabled objects
                mExternal.EnabledMEObjects = new List<MeObject>();
                // Each enabled signal is copied with ExternalID set to its position in the enabled
                // list, and its ME object is appended at that same position. At this point both
                // enabled lists are aligned index by index.
                for (int idxConfig = 0; idxConfig < mInternal.MbsObjects.Count; idxConfig++)
                {
                    if (mInternal.MbsObjects[idxConfig].IsEnabled)
                    {
                        MbsObject mbsTemp = new MbsObject(mInternal.MbsObjects[idxConfig]);
                        mbsTemp.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(mbsTemp);
                        mExternal.EnabledMEObjects.Add(mExternal.MeObjects[idxConfig]);
                    }                   
                }

                // LINQ OrderBy is stable, so sorting by Bit and then by Address gives Address
                // order with Bit breaking ties. For example, (address 5, bit 1), (3, 0), (5, 0)
                // ends up as (3, 0), (5, 0), (5, 1).
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                // UPDATE SLAVE INDEX DEVICES
                for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                {
                    // Slave first/last indexes are computed against the sorted list, so they must
                    // follow the sort.
                    mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                }


                // Update the connections between the 2 protocols for the rest of the objects
                for (int idxObj = 0; idxObj < mInternal.EnabledMbsObjects.Count; idxObj++)
                {
                    // After sorting, ExternalID still points at the unsorted ME position. The
                    // matching ME copy receives the sorted Modbus position, which links the two
                    // lists in both directions.
                    int externalIndex = mInternal.EnabledMbsObjects[idxObj].ExternalID;
                    if (externalIndex != -1)
                    {
                        var tmpMe = new MeObject(mExternal.EnabledMEObjects[externalIndex]);
                        tmpMe.ExternalID = (short)idxObj;
                        mExternal.EnabledMEObjects[externalIndex] = tmpMe;
                    }
                }

                // UPDATE SLAVE INDEX DEVICES
                for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                {
                    // Recomputed once the ME objects carry their new links.
                    mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                }

                // Update Objects with hardware start address
                if (mExternal.ConsumptionFunc.Enabled && (mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS))
                {
                    mExternal.InitializeExtraBIStructure(ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunc.Enabled && (mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUS_MASTER))
                {
                    // Modbus master objects start from the fixed value 24 for this project type.
                    mExternal.InitializeExtraMBMStructure(ref mExtraMBM, 24);//Fixed for MBS-MBM
                }

                // Conversions and the G50 error update run while Modbus ExternalIDs are still
                // plain indexes into the enabled ME list.
                CreateConversionsTable();

                mExternal.UpdateG50CommError();

                // UPDATE INTERNAL ID FOR ME PROTOCOL
                for (int idxObj = 0; idxObj < mInternal.EnabledMbsObjects.Count; idxObj++)
                {
                    // Reads ExternalID as an index before replacing it with the ME-derived ID.
                    // After this loop the values are no longer list positions, so this step has to
                    // stay last; a later run starts again from MbsObjects.
                    MbsObject mbsTemp = new MbsObject(mInternal.EnabledMbsObjects[idxObj]);
                    MeObject meTemp = new MeObject(mExternal.EnabledMEObjects[mbsTemp.ExternalID]);
                    mbsTemp.ExternalID = JalvirixMe.ConstructMEExternalID(meTemp);
                    mInternal.EnabledMbsObjects[idxObj] = mbsTemp;
                }


            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = QuameTix.Properties.Resources.error_preXBLActions;
                return false;
            }


            return true;
        }

        /// <summary>
        /// Appends the internal, external and, for the Modbus master case, extra-protocol
        /// conversions into one shared list, in that order. Exceptions are only logged, so
        /// PreXBLActions still reports success when this step fails.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // CONVERTING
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
        /// The &amp;&amp; short-circuits: when the internal check fails, the external check never
        /// runs and messageError keeps the internal text. When the internal check passes, the
        /// external call overwrites it.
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
        /// Maps the license number to controller and group limits. Non-numeric text gets the
        /// largest limits (2 controllers, 50 groups), as do the dynamic and 100-group licenses;
        /// unknown numbers fall back to 1 and 15.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case (int)LicenseID.DYNAMIC_LICENSE :
                        mExternal.MaxControllers = 2;
                        mExternal.MaxGroups = 50;
                        break;
                    case (int)LicenseID.MBS_ME_50_GROUPS:
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = 50;
                        break;
                    case (int)LicenseID.MBS_ME_100_GROUPS:
                        mExternal.MaxControllers = 2;
                        mExternal.MaxGroups = 50;
                        break;
                    case (int)LicenseID.MBS_ME_15_GROUPS:
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = 15;
                        break;
                    default: // No license
                        mExternal.MaxControllers = 1;
                        mExternal.MaxGroups = 15;
                        break;
                }
            }
            else
            {
                mExternal.MaxControllers = 2;
                mExternal.MaxGroups = 50;
            }

            // The object limit is 50 per group per controller. For example, 2 controllers and 50
            // groups give 5000 objects, while 1 controller and 15 groups give 750.
            mInternal.MaxObjects = 50 * (mExternal.MaxGroups * mExternal.MaxControllers);
            mExternal.MaxObjects = 50 * (mExternal.MaxGroups * mExternal.MaxControllers);
        }

        public override int GetMaxLicense()
        {
            return (int)LicenseID.MBS_ME_100_GROUPS;
        }

        /// <summary>
        /// Counts the indexes where the Modbus object is enabled and the ME object at the same
        /// index is an enabled device, which relies on the two lists staying aligned.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeSignals = 0;
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if ((mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.MeObjects[i])))
                {
                    activeSignals++;
                }
            }
            return activeSignals;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Numeric values without a case of their own return "15 Groups". Non-numeric text returns
        /// "-", even though UpdateProjectLicense gives that case the largest limits.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case (int)LicenseID.MBS_ME_50_GROUPS:
                        return "50 Groups";
                    case (int)LicenseID.MBS_ME_100_GROUPS:
                        return "100 Groups";
                    case (int)LicenseID.MBS_ME_15_GROUPS:
                        return "15 Groups";
                    default: // No license
                        return "15 Groups";
                }
            }
            return "-";
        }

        #region EVENT HANDLERS PROTOCOL
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// The sender must be a CellModificationModel; any other type throws on the cast.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel modCell = (CellModificationModel)sender;
            UpdateThisSignalGridView(modCell, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }
        #endregion

        /// <summary>
        /// Description, length, format, bit, read/write and string-length cells are always locked.
        /// Address is editable only in CUSTOM address mode. External cells sit after every internal
        /// column, so their indexes are offset by mInternal.ColumnsCount.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Blockout columns depending on Address mode (see file: AddressModeAndSpecifications)
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;

            if (mInternal.AddressMode == MbsAddressMode.CUSTOM)
            {
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = false;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = true;
            }

            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_GROUP].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_CONTROLLER].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per Modbus object, with internal cells first, then external cells, then
        /// the optional conversion cells. This order matches the offsets used by
        /// CheckThisRowSpecific and UpdateObjectsFromRowInfo. Any exception returns null rows and
        /// the error text.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> listRows = new List<DataGridViewRow>();
            try
            {
                for (int idxSignal = 0; idxSignal < mInternal.MbsObjects.Count; idxSignal++)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    // UPDATE INTERNAL COLUMNS
                    mInternal.PopulateRow(ref row, idxSignal, false);

                    // UPDATE EXTERNAL COLUMNS
                    mExternal.PopulateRow(ref row, idxSignal);

                    // EXTRA COLUMNS IF ACTIVE - CONVERSIONS OR RESIZE COLUMN
                    if(ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, idxSignal);
                    }
                    



                    // APPLY CELL COLORES OR ANY CHANGE IN STYLE AFTER POPULATING THE ROW
                    Color backColor = GetRowBackColor(idxSignal);
                    foreach (var cell in row.Cells)
                    {
                        ((DataGridViewCell)cell).Style.BackColor = backColor;
                    }

                    listRows.Add(row);

                    ApplyRowVisualization(row, idxSignal);

                    CheckThisRowSpecific(row, -1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = QuameTix.Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = listRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Adds a hidden text cell holding the encoded conversion IDs, followed by a button cell
        /// showing enabled or "-". The button handler finds the hidden cell at its own column minus
        /// one, so these two cells must stay adjacent and in this order.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Fill columns for Extra parameteres if is needed (conversions // resize column or any other new extra parameter whose need more than one column for showing)

            #region Column for Conversions
            
            DataGridViewTextButtonCell gridColConversion;
            DataGridViewTextBoxCell gridHiddenColConversion = new DataGridViewTextBoxCell();
            gridHiddenColConversion.Value = "";
            gridColConversion = new DataGridViewTextButtonCell();
            gridColConversion.ButtonClickHandler = delegate (object o, TextButton.TextButtonEventArgs e)
            {
                Control ownControl = (Control)o;
                DataGridViewCell actualCell = ((DataGridView)ownControl.Parent.Parent).SelectedCells[0];

                // The first cell holds the 1-based signal number. Subtracting one gives the shared
                // list index, which stays correct even if the grid's row order differs.
                int idxRow = Convert.ToInt32(actualCell.OwningRow.Cells[0].Value) - 1;
                DataGridViewCell hiddenCell = ((DataGridView)ownControl.Parent.Parent).Rows[actualCell.RowIndex].Cells[actualCell.ColumnIndex - 1];

                ConversionObject internalConversions = new ConversionObject(mInternal.MbsObjects[idxRow]);
                ConversionObject externalConversions = new ConversionObject(mExternal.MeObjects[idxRow]);

                using (var frmConversions = new frmSelectConversion(mFilters, mOperations, internalConversions, externalConversions,
                    Internal_Protocol.MBS, External_Protocol.ME))
                {
                    frmConversions.StartPosition = FormStartPosition.CenterParent;
                    frmConversions.ShowDialog();

                    // Only a saved dialog changes the objects. The hidden cell and the button text
                    // are then rewritten from the dialog's IDs, with an empty string and "-" when
                    // no filter or operation is left on either side.
                    if (frmConversions.SaveResults)
                    {
                        mInternal.MbsObjects[idxRow] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[idxRow], frmConversions.InternalObject);
                        mExternal.MeObjects[idxRow] = JalvirixConversion.ReplaceConversions(mExternal.MeObjects[idxRow], frmConversions.ExternalObject);

                        if (frmConversions.InternalObject.FilterIDs.Count != 0 || frmConversions.InternalObject.OperationIDs.Count != 0 || frmConversions.ExternalObject.FilterIDs.Count != 0 || frmConversions.ExternalObject.OperationIDs.Count != 0)
                        {
                            hiddenCell.Value = JalvirixConversion.CreateStringFromConversions(frmConversions.InternalObject.FilterIDs, frmConversions.InternalObject.OperationIDs, frmConversions.ExternalObject.FilterIDs,
                                frmConversions.ExternalObject.OperationIDs, -1);
                            e.Text = QuameTix.Properties.Resources.text_enabled;
                        }
                        else
                        {
                            hiddenCell.Value = "";
                            e.Text = "-";
                        }

                        UpdateNeedSave("", e);
                    }
                }
                e.Handled = true;
            };

            // The hidden cell starts empty and is filled only when either side has a filter or
            // operation.
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0 || mExternal.MeObjects[i].FilterIDs.Count != 0 || mExternal.MeObjects[i].OperationIDs.Count != 0)
            {
                gridHiddenColConversion.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs, mExternal.MeObjects[i].FilterIDs,
                    mExternal.MeObjects[i].OperationIDs, -1);
                gridColConversion.Value = QuameTix.Properties.Resources.text_enabled;
            }
            else
            {
                gridColConversion.Value = "-";
            }

            row.Cells.Add(gridHiddenColConversion);
            row.Cells.Add(gridColConversion);
            // Virtual rows show their conversion state but cannot open the dialog.
            if (mInternal.MbsObjects[i].IsVirtual)
            {
                gridColConversion.ReadOnly = true;
            }
            #endregion
        }

        /// <summary>
        /// Splits an edited row back into the two models. Columns from 0 up to the internal column
        /// count go to the Modbus side, and the next external-column-count cells go to the ME side.
        /// The target index comes from the 1-based number in the first cell.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow internalRow = new DataGridViewRow();
            int actualIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // The Value is assigned explicitly after cloning, so the saved row carries the
                // edited value.
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(cell);
            }

            mInternal.SaveThisRow(internalRow, actualIndex);

            internalRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(cell);
            }

            mExternal.SaveThisRow(internalRow, actualIndex);


            StoreUserAddress(actualIndex);
        }

        private void StoreUserAddress(int idxConfig)
        {
            // The stored address is keyed by signal, group, unit and G50 port, as the custom
            // lookups of group and unit error signals read it.
            var charac = new HvacCharacter
            {
                Signal = mExternal.MeObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.MeObjects[idxConfig].GroupID,
                OuIndex = mExternal.MeObjects[idxConfig].UnitID,
                PortIndex = mExternal.MeObjects[idxConfig].G50ID
            };

            // Stores the address as text along with the enabled flag and whether custom address
            // mode is active.
            AddressesStorer.AddItem(charac, 
                mInternal.MbsObjects[idxConfig].Address.ToString(), 
                mInternal.MbsObjects[idxConfig].IsEnabled, 
                (mInternal.AddressMode == MbsAddressMode.CUSTOM), "", "");
        }

        /// <summary>
        /// Removing at the same index from both lists keeps them aligned. Config and external IDs
        /// are then renumbered to their new positions, so deleting index 2 of 5 turns the former
        /// indexes 3 and 4 into 2 and 3.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.MeObjects.RemoveAt(index);

            // REORDERING ALL CONFIG ID
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                mInternal.MbsObjects[i].ConfigID = (short)i;
                mInternal.MbsObjects[i].ExternalID = (short)i;
            }

            mExternal.ReorderIdxConfigs();



        }

        public override bool IsRemovableRow(int index)
        {
            return false;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.MbsObjects[index].IsVirtual)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The general check runs first, so a row that is both general and virtual gets the general
        /// colour. Other rows are shaded by group.
        /// </summary>
        public override Color GetRowBackColor(int objectIndex)
        {
            if (IsGeneralRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_GENERAL;
            }
            if (IsVirtualRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_VIRTUAL;
            }
            return GetColorTemplate(mExternal.MeObjects[objectIndex].GroupID);
        }

        /// <summary>
        /// Alternates the shade by group parity: group 4 uses the false variant and group 7 the
        /// true one. In C#, -1 % 2 is -1, so group -1 also takes the true variant.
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
        /// A row is general only when both its group and its unit are -1.
        /// </summary>
        public override bool IsGeneralRow(int index)
        {
            if (mExternal.MeObjects[index].GroupID == -1 && mExternal.MeObjects[index].UnitID == -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rows whose ME device is not enabled are greyed out; every other row uses black text.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MeObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }

            return Color.Black;
        }
    }
}
