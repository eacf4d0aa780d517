/*
 * Joins a Modbus-side protocol object (InternalMbs) and an OCPP-side protocol object
 * (ExternalOcpp) into one project whose signals are rows shared by index across both sides. XML
 * parsing and saving, XBL node creation and post-checks are handed to the two halves, while the
 * project re-raises their grid events as its own. Before XBL generation PreXBLActions filters both
 * lists down to enabled pairs, sorts the Modbus side by address, relinks each OCPP entry to its
 * sorted position, builds the conversions table and then encodes each Modbus object's external ID
 * from its charger. UpdateProjectLicense turns the licence text into charger, connector and signal
 * limits, and the grid is built row by row under a mutex with colours chosen by register group.
 */
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.OCPP;
using QuameTix.Properties;
using System;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMBSOCPP : IntesisProject
    {
        /// <summary>
        /// Upper Modbus address handed to InternalMbs when it is built in the constructor.
        /// </summary>
        private const int MBS_MAX_ADDRESS_VALUE = 65200;

        /// <summary>
        /// Modbus half of the project; its MbsObjects list is read in parallel with
        /// mExternal.OcppObjects, so the same index names one signal on both sides.
        /// </summary>
        public QuameTix.Protocols.MB.Internal.InternalMbs mInternal { get; set; }

        /// <summary>
        /// OCPP half of the project; besides its object lists it holds the charger lists and the
        /// charger and connector limits that UpdateProjectLicense sets.
        /// </summary>
        public QuameTix.Protocols.OCPP.ExternalOcpp mExternal { get; set; }

        /// <summary>
        /// Held by PopulateSignalsGridView for the whole row build and released on both its success
        /// and error paths; being a Mutex, it must be released on the same thread that took it.
        /// </summary>
        private readonly Mutex enableChargersMutex;

        /// <summary>
        /// The _internal and _external arguments only reach the base class; the protocol objects
        /// this class works with are made here. The three event hooks are wired right after
        /// InternalMbs is created, so grid refreshes it raises reach this project's own events from
        /// the start.
        /// </summary>
        public JalvirixProjectMBSOCPP(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();

            mInternal = new InternalMbs(false, initializeForm, MBS_MAX_ADDRESS_VALUE, true);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            mExternal = new QuameTix.Protocols.OCPP.ExternalOcpp(initializeForm);

            // Records the current OEM code in the project's OemCodes list.
            OemCodes.Add((int)JalvirixOem.Code);

            enableChargersMutex = new Mutex();
        }

        /// <summary>
        /// UpdateSignalsGridView, UpdateThisSignalGridView, AutoEnumColMainHandler and
        /// UpdateNeedSave are raised by the private forwarders below; raising one with no
        /// subscriber throws NullReferenceException, so a handler must be attached before the
        /// protocols fire.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        public override event EventHandler UpdateThisSignalGridView;

        public override event EventHandler UpdateNeedSave;

        public override event EventHandler AutoEnumColMainHandler;

        public override event EventHandler StopUpdateSignalsGridView;

        public override event EventHandler UpdateColumnNameGridView;

        /// <summary>
        /// DALLETRO builds report the TCP application ID; all other OEM codes report the serial
        /// one.
        /// </summary>
        public override AppId ApplicationID {
            get {
                if(JalvirixOem.Code == OemCode.DALLETRO)
                {
                    return AppId.IBOX_MBTCP_OCPP;
                }
                return AppId.IBOX_MBS_OCPP;
            }
        }

        /// <summary>
        /// Signal index constants. The values are not contiguous: 43 to 48 and 155 have no constant
        /// here, and 167 (CURRENTTX_LAST_TRANSACTION_ID) sits among the 130s, so look a signal up
        /// by name rather than by counting.
        /// </summary>
        public const int SIG_MBS_OCPP_HEARBEAT = 0;
        public const int SIG_MBS_OCPP_SECOND = 1;
        public const int SIG_MBS_OCPP_MINUTE = 2;
        public const int SIG_MBS_OCPP_HOUR  = 3;
        public const int SIG_MBS_OCPP_DAY = 4;
        public const int SIG_MBS_OCPP_MONTH = 5;
        public const int SIG_MBS_OCPP_YEAR = 6;
        public const int SIG_MBS_OCPP_CHARGEBOX_SN = 7;
        public const int SIG_MBS_OCPP_CHARGEPOINT_SN = 8;
        public const int SIG_MBS_OCPP_CHARGEPOINT_VENDOR = 9;
        public const int SIG_MBS_OCPP_CHARGEPOINT_MODEL = 10;
        public const int SIG_MBS_OCPP_AUTH_FLAG = 11;
        public const int SIG_MBS_OCPP_AUTH_ID_TAG = 12;
        public const int SIG_MBS_OCPP_AUTH_PROCESSED = 13;
        public const int SIG_MBS_OCPP_AUTH_PARENT_ID_TAG = 14;
        public const int SIG_MBS_OCPP_AUTH_EXPIRATION_DATE = 15;
        public const int SIG_MBS_OCPP_AUTH_RESULT = 16;
        public const int SIG_MBS_OCPP_STARTTX_FLAG = 17;
        public const int SIG_MBS_OCPP_STARTTX_CONNEC_ID = 18;
        public const int SIG_MBS_OCPP_STARTTX_ID_TAG = 19;
        public const int SIG_MBS_OCPP_STARTTX_METER_VALUE = 20;
        public const int SIG_MBS_OCPP_STARTTX_RESERV_ID = 21;
        public const int SIG_MBS_OCPP_STARTTX_TIMESTAMP = 22;
        public const int SIG_MBS_OCPP_STARTTX_PROCESSED = 23;
        public const int SIG_MBS_OCPP_STARTTX_PARENT_ID_TAG = 24;
        public const int SIG_MBS_OCPP_STARTTX_EXPIRATION_DATE = 25;
        public const int SIG_MBS_OCPP_STARTTX_RESULT = 26;
        public const int SIG_MBS_OCPP_STARTTX_TRANS_ID = 27;
        public const int SIG_MBS_OCPP_STOPTX_FLAG = 28;
        public const int SIG_MBS_OCPP_STOPTX_ID_TAG = 29;
        public const int SIG_MBS_OCPP_STOPTX_METER_VALUE = 30;
        public const int SIG_MBS_OCPP_STOPTX_TIMESTAMP = 31;
        public const int SIG_MBS_OCPP_STOPTX_TRANS_ID = 32;
        public const int SIG_MBS_OCPP_STOPTX_REASON = 33;
        public const int SIG_MBS_OCPP_STOPTX_PROCESSED = 34;
        public const int SIG_MBS_OCPP_STOPTX_PARENT_ID_TAG = 35;
        public const int SIG_MBS_OCPP_STOPTX_EXPIRATION_DATE = 36;
        public const int SIG_MBS_OCPP_STOPTX_RESULT = 37;
        public const int SIG_MBS_OCPP_CANRES_FLAG = 38;
        public const int SIG_MBS_OCPP_CANRES_RESERV_ID = 39;
        public const int SIG_MBS_OCPP_CANRES_RESULT = 40;
        public const int SIG_MBS_OCPP_CLRCHE_FLAG = 41;
        public const int SIG_MBS_OCPP_CLRCHE_RESULT = 42;
        public const int SIG_MBS_OCPP_GETLST_FLAG = 49;
        public const int SIG_MBS_OCPP_GETLST_VERSION = 50;
        public const int SIG_MBS_OCPP_RSVNOW_FLAG = 51;
        public const int SIG_MBS_OCPP_RSVNOW_CONNEC_ID = 52;
        public const int SIG_MBS_OCPP_RSVNOW_EXPIRATION_DATE = 53;
        public const int SIG_MBS_OCPP_RSVNOW_ID_TAG = 54;
        public const int SIG_MBS_OCPP_RSVNOW_PARENT_ID_TAG = 55;
        public const int SIG_MBS_OCPP_RSVNOW_RESERV_ID = 56;
        public const int SIG_MBS_OCPP_RSVNOW_RESULT = 57;
        public const int SIG_MBS_OCPP_RESET_FLAG = 58;
        public const int SIG_MBS_OCPP_RESET_STATUS = 59;
        public const int SIG_MBS_OCPP_SNDLST_FLAG = 60;
        public const int SIG_MBS_OCPP_SNDLST_OPERATION = 61;
        public const int SIG_MBS_OCPP_SNDLST_ID_TAG = 62;
        public const int SIG_MBS_OCPP_SNDLST_PARENT_ID_TAG = 63;
        public const int SIG_MBS_OCPP_SNDLST_EXPIRATION_DATE = 64;
        public const int SIG_MBS_OCPP_SNDLST_AUTH_STATUS = 65;
        public const int SIG_MBS_OCPP_SNDLST_RESULT = 66;
        public const int SIG_MBS_OCPP_TRGMSG_FLAG = 67;
        public const int SIG_MBS_OCPP_TRGMSG_MESSAGE = 68;
        public const int SIG_MBS_OCPP_TRGMSG_CONNEC_ID = 69;
        public const int SIG_MBS_OCPP_TRGMSG_STATUS = 70;
        public const int SIG_MBS_OCPP_REMSTA_FLAG = 71;
        public const int SIG_MBS_OCPP_REMSTA_CONNEC_ID = 72;
        public const int SIG_MBS_OCPP_REMSTA_ID_TAG = 73;
        public const int SIG_MBS_OCPP_REMSTA_RESULT = 74;
        public const int SIG_MBS_OCPP_REMSTP_FLAG = 75;
        public const int SIG_MBS_OCPP_REMSTP_TRANS_ID = 76;
        public const int SIG_MBS_OCPP_REMSTP_STATUS = 77;
        public const int SIG_MBS_OCPP_UNLOCK_CONNEC = 78;
        public const int SIG_MBS_OCPP_AVAILABILITY = 79;
        public const int SIG_MBS_OCPP_STATUS = 80;
        public const int SIG_MBS_OCPP_ERR_CODE = 81;
        public const int SIG_MBS_OCPP_CURRENT_EXP_L1 = 82;
        public const int SIG_MBS_OCPP_CURRENT_EXP_L2 = 83;
        public const int SIG_MBS_OCPP_CURRENT_EXP_L3 = 84;
        public const int SIG_MBS_OCPP_CURRENT_EXP_UNITS = 85;
        public const int SIG_MBS_OCPP_CURRENT_IMP_L1 = 86;
        public const int SIG_MBS_OCPP_CURRENT_IMP_L2 = 87;
        public const int SIG_MBS_OCPP_CURRENT_IMP_L3 = 88;
        public const int SIG_MBS_OCPP_CURRENT_IMP_UNITS = 89;
        public const int SIG_MBS_OCPP_CURRENT_OFFER_L1 = 90;
        public const int SIG_MBS_OCPP_CURRENT_OFFER_L2 = 91;
        public const int SIG_MBS_OCPP_CURRENT_OFFER_L3 = 92;
        public const int SIG_MBS_OCPP_CURRENT_OFFER_UNITS = 93;
        public const int SIG_MBS_OCPP_ENRGY_ACT_EXP_REG = 94;
        public const int SIG_MBS_OCPP_ENRGY_ACT_EXP_REG_UNITS = 95;
        public const int SIG_MBS_OCPP_ENRGY_ACT_IMP_REG = 96;
        public const int SIG_MBS_OCPP_ENRGY_ACT_IMP_REG_UNITS = 97;
        public const int SIG_MBS_OCPP_ENRGY_REACT_EXP_REG = 98;
        public const int SIG_MBS_OCPP_ENRGY_REACT_EXP_REG_UNITS = 99;
        public const int SIG_MBS_OCPP_ENRGY_REACT_IMP_REG = 100;
        public const int SIG_MBS_OCPP_ENRGY_REACT_IMP_REG_UNITS = 101;
        public const int SIG_MBS_OCPP_ENRGY_ACT_EXP_INTRVAL = 102;
        public const int SIG_MBS_OCPP_ENRGY_ACT_EXP_INTRVAL_UNITS = 103;
        public const int SIG_MBS_OCPP_ENRGY_ACT_IMP_INTRVAL = 104;
        public const int SIG_MBS_OCPP_ENRGY_ACT_IMP_INTRVAL_UNITS = 105;
        public const int SIG_MBS_OCPP_ENRGY_REACT_EXP_INTRVAL = 106;
        public const int SIG_MBS_OCPP_ENRGY_REACT_EXP_INTRVAL_UNITS = 107;
        public const int SIG_MBS_OCPP_ENRGY_REACT_IMP_INTRVAL = 108;
        public const int SIG_MBS_OCPP_ENRGY_REACT_IMP_INTRVAL_UNITS = 109;
        public const int SIG_MBS_OCPP_FREQUENCY = 110;
        public const int SIG_MBS_OCPP_FREQUENCY_UNITS = 111;
        public const int SIG_MBS_OCPP_POWER_ACT_EXP = 112;
        public const int SIG_MBS_OCPP_POWER_ACT_EXP_UNITS = 113;
        public const int SIG_MBS_OCPP_POWER_ACT_IMP = 114;
        public const int SIG_MBS_OCPP_POWER_ACT_IMP_UNITS = 115;
        public const int SIG_MBS_OCPP_POWER_FACTOR = 116;
        public const int SIG_MBS_OCPP_POWER_FACTOR_UNITS = 117;
        public const int SIG_MBS_OCPP_POWER_OFFER = 118;
        public const int SIG_MBS_OCPP_POWER_OFFER_UNITS = 119;
        public const int SIG_MBS_OCPP_POWER_REACT_EXP = 120;
        public const int SIG_MBS_OCPP_POWER_REACT_EXP_UNITS = 121;
        public const int SIG_MBS_OCPP_POWER_REACT_IMP = 122;
        public const int SIG_MBS_OCPP_POWER_REACT_IMP_UNITS = 123;
        public const int SIG_MBS_OCPP_RPM = 124;
        public const int SIG_MBS_OCPP_RPM_UNITS = 125;
        public const int SIG_MBS_OCPP_SOC = 126;
        public const int SIG_MBS_OCPP_SOC_UNITS = 127;
        public const int SIG_MBS_OCPP_TEMP = 128;
        public const int SIG_MBS_OCPP_TEMP_UNITS = 129;
        public const int SIG_MBS_OCPP_VOLT_L1 = 130;
        public const int SIG_MBS_OCPP_VOLT_L2 = 131;
        public const int SIG_MBS_OCPP_VOLT_L3 = 132;
        public const int SIG_MBS_OCPP_VOLT_UNITS = 133;
        public const int SIG_MBS_OCPP_CURRENTTX_ID_TAG = 134;
        public const int SIG_MBS_OCPP_CURRENTTX_METER_VALUEON_START = 135;
        public const int SIG_MBS_OCPP_CURRENTTX_TIMESTAMP = 136;
        public const int SIG_MBS_OCPP_CURRENTTX_LAST_TRANSACTION_ID = 167;
        public const int SIG_MBS_OCPP_COMM_ERROR = 137;
        public const int SIG_MBS_OCPP_PRF_ID = 138;
        public const int SIG_MBS_OCPP_PRF_TRANS_ID = 139;
        public const int SIG_MBS_OCPP_PRF_STACK_LVL = 140;
        public const int SIG_MBS_OCPP_PRF_PURPOSE = 141;
        public const int SIG_MBS_OCPP_PRF_KIND = 142;
        public const int SIG_MBS_OCPP_PRF_RECURR_KIND = 143;
        public const int SIG_MBS_OCPP_PRF_VALIDFROM = 144;
        public const int SIG_MBS_OCPP_PRF_VALIDTO = 145;
        public const int SIG_MBS_OCPP_PRF_SET = 146;
        public const int SIG_MBS_OCPP_PRF_CLEAR = 147;
        public const int SIG_MBS_OCPP_SCH_ID = 148;
        public const int SIG_MBS_OCPP_SCH_DURATION = 149;
        public const int SIG_MBS_OCPP_SCH_START = 150;
        public const int SIG_MBS_OCPP_SCH_RATE_UNIT = 151;
        public const int SIG_MBS_OCPP_SCH_RATE_MIN = 152;
        public const int SIG_MBS_OCPP_SCH_SET = 153;
        public const int SIG_MBS_OCPP_PERIOD_IDX = 154;
        public const int SIG_MBS_OCPP_PERIOD_START = 156;
        public const int SIG_MBS_OCPP_PERIOD_LIMIT = 157;
        public const int SIG_MBS_OCPP_PERIOD_NUM_PHASES = 158;
        public const int SIG_MBS_OCPP_PERIOD_SET = 159;
        public const int SIG_MBS_OCPP_CHARGER_ID = 160;
        public const int SIG_MBS_OCPP_CONNECTOR_ID = 161;
        public const int SIG_MBS_OCPP_INF_MAX_STACK_LVL = 162;
        public const int SIG_MBS_OCPP_INF_SCH_ALLOW_CH_RATE_UNIT = 163;
        public const int SIG_MBS_OCPP_INF_SCH_MAX_PERIOD = 164;
        public const int SIG_MBS_OCPP_INF_MAX_CHARGE_PRF_INSTALL = 165;
        public const int SIG_MBS_OCPP_INF_OP_ERROR = 166;
        //End of important signals for advanced automations.

        private const string ERROR_MAXOBJECTS = "MAXOBJECTS";
        private const string ERROR_MAXUNITS = "MAXUNITS";
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;

        private SelroTor.V6CommObject _mComm = null;

        /// <summary>
        /// Each protocol parses its own node; this method stores nothing itself.
        /// </summary>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Saving mirrors parsing: each half writes its own element into xDoc and the element it
        /// returns is passed straight back. The ref on node is not used to reassign it here.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// XBL nodes are built by each protocol on its own; the success flag and error message come
        /// back unchanged.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Rebuilds every enabled list from scratch on each call, so the results of an earlier run
        /// are replaced rather than added to.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledOcppObjects = new List<OcppObject>();
                mExternal.EnabledChargerList = new List<OcppCharger>();

                // We count the number of enabled internal Object and enabled
                for (int j = 0; j < mInternal.MbsObjects.Count; j++)
                {
                    if (mInternal.MbsObjects[j].IsEnabled && mExternal.IsEnabledDevice(mExternal.OcppObjects[j]))
                    {
                        MbsObject newObject = new MbsObject(mInternal.MbsObjects[j]);
                        newObject.ExternalID = (Int16)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(newObject);
                        mExternal.EnabledOcppObjects.Add(mExternal.OcppObjects[j]);
                    }
                }
                // LINQ OrderBy is a stable sort, so ordering by Bit and then by Address leaves
                // Address as the main key and Bit as the tie-breaker; for example objects at
                // address 40 with bits 3 and 0 end up as 40/0 then 40/3.
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                // After the sort, ExternalID on each Modbus object still points at its OCPP
                // partner in EnabledOcppObjects; this loop writes the Modbus object's new sorted
                // position into that partner. Example: addresses 30, 10, 20 get ExternalID 0, 1,
                // 2; sorted they read 10, 20, 30, so OCPP entries 1, 2 and 0 receive 0, 1 and 2.
                for(int i =0; i< mInternal.EnabledMbsObjects.Count; i++)
                {
                    int externalID = mInternal.EnabledMbsObjects[i].ExternalID;
                    if(externalID != -1)
                    {
                        OcppObject newOcpp = mExternal.EnabledOcppObjects[externalID];
                        newOcpp.ExternalID = (short)i;
                        mExternal.EnabledOcppObjects[externalID] = newOcpp;
                    }
                }
                // Called after the OCPP entries are relinked and before the last loop, which reads
                // EnabledChargerList and ChargersList.
                mExternal.MountChargersArray();
                //Esto corrige el indice asociado a cada MbsObject para que tenga asociado un objeto ocpp
                CreateConversionsTable();


                // ExternalID is still an index into EnabledOcppObjects when this loop starts; each
                // object's field is then replaced by the value ConstructOcppExternalID returns
                // rather than the list index. Objects whose OCPP partner has ChargerIndex -1 pass
                // -1 as relative charger index; the others pass their position worked out against
                // the enabled chargers, together with the total charger count.
                for (int j = 0; j < mInternal.EnabledMbsObjects.Count; j++)
                {
                    MbsObject newObject = new MbsObject(mInternal.EnabledMbsObjects[j]);
                    OcppObject correspOcppObject = mExternal.EnabledOcppObjects[newObject.ExternalID];
                    int relativeChargerIndex = -1;
                    if (correspOcppObject.ChargerIndex != -1)
                    {
                        relativeChargerIndex = JalvirixOCPP.GetRelativeChargerIndex(correspOcppObject, mExternal.EnabledChargerList);
                    }
                    newObject.ExternalID = JalvirixOCPP.ConstructOcppExternalID(correspOcppObject, mExternal.ChargersList.Count, relativeChargerIndex);
                    mInternal.EnabledMbsObjects[j] = newObject;
                }
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts a new ActiveConversions list on each call and passes that same list to the
        /// internal side and then to the external side. Exceptions are only logged, so
        /// PreXBLActions goes on and still reports success.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                this.ActiveConversions = new List<Conversion>();
                this.ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, this.ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, this.ActiveConversions);
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Nothing is done after XBL generation for this project; it always succeeds with an empty
        /// message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// The &amp;&amp; stops at the first failing side, so the external check runs only when the
        /// internal one passes, and messageError holds the message of whichever side ran last.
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
        /// Values from the XBL are not read back into this project; it always reports success.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// The licence text is read as a charger count. "1" and any other number give one charger
        /// with 10 connectors (and set the count to 1), while "20", "-1" or a text that is not a
        /// number give 20 chargers with 7 connectors.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int numChargers;
            if (Int32.TryParse(appLicense, out numChargers))
            {
                switch (numChargers)
                {
                    case -1:
                        mExternal.MaxChargers = 20;
                        mExternal.MaxConnectors = 7;
                        break;
                    case 1:
                        mExternal.MaxChargers = 1;
                        // SIG_MBS_OCPP_CHARGEPOINT_MODEL is used here for its value, 10, as the
                        // connector limit.
                        mExternal.MaxConnectors = SIG_MBS_OCPP_CHARGEPOINT_MODEL;
                        break;
                    case 20:
                        mExternal.MaxChargers = 20;
                        mExternal.MaxConnectors = 7;
                        break;
                    default:
                        mExternal.MaxChargers = 1;
                        mExternal.MaxConnectors = SIG_MBS_OCPP_CHARGEPOINT_MODEL;
                        numChargers = 1;
                        break;
                }
            }
            else
            {
                mExternal.MaxChargers = 20;
                mExternal.MaxConnectors = 7;
            }

            if (mExternal.MaxChargers != -1 && mExternal.MaxConnectors != -1)
            {
                int maxSignals;
                // For DALLETRO the limit grows with the licence: 20 chargers give 10 + 20 * 1130 =
                // 22610 signals, and 1 charger gives 1140. A text that is not a number leaves
                // numChargers at 0, which gives 10.
                if (JalvirixOem.Code == OemCode.DALLETRO)
                {
                    maxSignals = SIG_MBS_OCPP_CHARGEPOINT_MODEL + numChargers * 1130;
                }
                else
                {
                    // Other OEM codes get a fixed limit of 10000 signals whatever the licence
                    // says; both sides then receive the same limit.
                    maxSignals = 10000;
                }
                mInternal.MaxObjects = maxSignals;
                mExternal.MaxObjects = maxSignals;
            }
            else
            {
                mInternal.MaxObjects = -1;
                mExternal.MaxObjects = -1;
            }
        }

        /// <summary>
        /// Fixed at 20, the largest charger count UpdateProjectLicense accepts.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 20;
        }

        /// <summary>
        /// Uses the same test as the first loop of PreXBLActions, so on unchanged data the count
        /// equals the number of enabled pairs that PreXBLActions keeps. The loop runs over
        /// MbsObjects, so OcppObjects must be at least as long.
        /// </summary>
        public override int GetActiveSignals()
        {
            int num = 0;
            for (int i=0; i<mInternal.MbsObjects.Count; i++)
            {
                if(mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.OcppObjects[i]))
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// UpdateProjectLicense sets the same limit on both sides, so the internal one stands for
        /// the project.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        #region GlobalUse Functions
        // this method is only used for the litle table
        internal static string GetLicenseComment(string license)
        {
            // The licence text is ignored; every licence is shown as a dash.
            return "-";
        }

        /// <summary>
        /// Re-raises the internal grid refresh as this project's event, with an empty string as
        /// sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel; any other sender type throws
            // InvalidCastException here. It is then passed on as the sender of
            // UpdateThisSignalGridView.
            CellModificationModel valueEventArgs = (CellModificationModel)sender;
            UpdateThisSignalGridView(valueEventArgs, e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            // Passes sender and arguments through unchanged.
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            // Same pattern as UpdateSignals, raising UpdateNeedSave with an empty string as
            // sender.
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Locks the cells that must not be edited in this project. The row holds the Modbus cells
        /// first and the OCPP cells after them, so OCPP column numbers are shifted by
        /// mInternal.ColumnsCount; with 12 internal columns and COL_CHARGER 1, the charger cell is
        /// cell 13.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount+mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount+mExternal.COL_CHARGER].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount+mExternal.COL_CONNECTOR].ReadOnly = true;
            return dataGridViewRow;
        }

        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Taken before any row is built; both return paths below release it, and the try
            // catches any exception raised inside the loop so the mutex is not left held.
            enableChargersMutex.WaitOne();
            List<DataGridViewRow> dataGridViewRows = new List<DataGridViewRow>();
            try
            {
                // One row per Modbus object: InternalMbs fills its columns first, then
                // ExternalOcpp fills its columns for the same index i, which is the layout
                // CheckThisRowSpecific relies on.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    // The Modbus side of this project has string signals (its InternalMbs is built
                    // with the string format), so the rows are made with that format available.
                    mInternal.PopulateRow(ref dataGridViewRow, i, true);
                    mExternal.PopulateRow(ref dataGridViewRow, i);
                    // Conversion columns are only added when conversions are enabled.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref dataGridViewRow, i);
                    }

                    // Row colours are worked out once per row; inside the cell loop the Modbus
                    // object's general and virtual flags override the back colour, while the fore
                    // colour is the same for every cell.
                    Color backColor = this.GetRowBackColor(i);
                    Color foreColor = this.GetRowForeColor(i);
                    foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                    {
                        if (mInternal.MbsObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.MbsObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else
                        {
                            cell.Style.BackColor = backColor;
                        }
                        cell.Style.ForeColor = foreColor;
                    }
                    // The row is added before ApplyRowVisualization and CheckThisRowSpecific run;
                    // DataGridViewRow is a reference type, so their changes still reach the row in
                    // the list.
                    dataGridViewRows.Add(dataGridViewRow);
                    this.ApplyRowVisualization(dataGridViewRow, i);
                    this.CheckThisRowSpecific(dataGridViewRow, -1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                // On error rows is null and the message joins the resource text with the exception
                // message.
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                enableChargersMutex.ReleaseMutex();
                return false;
            }
            rows = dataGridViewRows;
            errorMessage = "";
            enableChargersMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// General rows win over virtual rows, and only rows that are neither take the template
        /// colour chosen from the description and connector index of the OCPP object at the same
        /// position.
        /// </summary>
        public override Color GetRowBackColor(int objectIndex)
        {
            if (this.IsGeneralRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_GENERAL;
            }
            if (this.IsVirtualRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_VIRTUAL;
            }
            return GetColorTemplate(mExternal.OcppObjects[objectIndex].RegisterDesc, mExternal.OcppObjects[objectIndex].ConnectorIndex);
        }
        #endregion
        #region ColorsTemplates
        /// <summary>
        /// Neighbouring register groups alternate the second GetBaseColor argument between false
        /// and true. The match is an exact, case-sensitive string comparison, so a description that
        /// differs in case or accent, such as "Clear Cache Registers" without the accent, falls to
        /// the default.
        /// </summary>
        private Color GetColorTemplate(string register, int connectorIdx)
        {
            switch (register)
            {
                case "BMS Communication & Time sync":
                    return JalvirixColors.GetBaseColor(5, false);
                case "Charger information":
                    // The charger information group takes the true variant only in STANDALONE
                    // working mode.
                    return mExternal.WorkingMode == OCPPWorkingMode.STANDALONE ? 
                            JalvirixColors.GetBaseColor(5, true) :
                            JalvirixColors.GetBaseColor(5, false);
                case "Authorization Registers":
                    return JalvirixColors.GetBaseColor(5, false);
                case "Start Transaction Registers":
                    return JalvirixColors.GetBaseColor(5, true);
                case "Stop Transaction Registers":
                    return JalvirixColors.GetBaseColor(5, false);
                case "Cancel Reservation Registers":
                    return JalvirixColors.GetBaseColor(5, true);
                case "Clear Caché Registers":
                    return JalvirixColors.GetBaseColor(5, false);
                case "Clear Charging Profile Registers":
                    return JalvirixColors.GetBaseColor(5, true);
                case "Get Local List Version":
                    return JalvirixColors.GetBaseColor(5, false);
                case "Reserve Now Registers":
                    return JalvirixColors.GetBaseColor(5, true);
                case "Reset Registers":
                    return JalvirixColors.GetBaseColor(5, false);
                case "Send Local List registers":
                    return JalvirixColors.GetBaseColor(5, true);
                case "Trigger Message Registers":
                    return JalvirixColors.GetBaseColor(5, false);
                case "Remote Start registers":
                    return JalvirixColors.GetBaseColor(5, true);
                case "Remote Stop Registers":
                    return JalvirixColors.GetBaseColor(5, false);
                case "Connector":
                    // Connector rows alternate by connector index: 0 and 2 take the true variant,
                    // 1 and 3 the false one.
                    return (connectorIdx % 2 == 0) ? JalvirixColors.GetBaseColor(5, true) : JalvirixColors.GetBaseColor(5, false);
                default:
                    return JalvirixColors.GetBaseColor(5, false);
            }
        }
        #endregion
    }
}
