using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.ME;
using QuameTix.Protocols.MB.External;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols.MB;

namespace QuameTix.Projects.Internal_BAC
{
    /// <summary>
    /// Project for one gateway configuration. The state its methods share is mInternal.BacObjects,
    /// mExternal.MeObjects, mExternal.G50List, AddressesStorer and, while an export runs, the
    /// Enabled* lists and the two extra-protocol fields. Any method that adds, removes or restores
    /// signals must edit both object lists together, or index k stops naming the same signal on
    /// both sides.
    /// </summary>
    public class JalvirixProjectBACnetME_RT : IntesisProject
    {
        #region parser_signals_identifiers

        /// <summary>
        /// Signal identifiers form three numbering spaces that reuse the same values: general
        /// controller signals ALL_* use 0 to 8, group signals use 0 to 89 (continued by the
        /// consumption constants), and the unit error-code constants use 0 and 1.
        /// GetBACNameFromIndex, GetAllowedValues and GetBACInstanceFromMe pick the table from their
        /// group and unit arguments, so 2 is ALL_ON_OFF for a general signal but MODE_IC_S for a
        /// group signal. Several constants are also passed elsewhere only for their numeric value.
        /// </summary>
        private const int SIG_BAC_ME_ALL_COMM_ERR = 0; private const int SIG_BAC_ME_ALL_RESET_ERR = 1; private const int SIG_BAC_ME_ALL_ON_OFF = 2; private const int SIG_BAC_ME_ALL_MODE_IC = 3; private const int SIG_BAC_ME_ALL_MODE_LOSSNAY = 4; private const int SIG_BAC_ME_ALL_FANSPEED_IC = 5; private const int SIG_BAC_ME_ALL_FANSPEED_LOSSNAY = 6; private const int SIG_BAC_ME_ALL_VANE_POS = 7; private const int SIG_BAC_ME_ALL_SETPOINT = 8; private const int SIG_BAC_ME_ONOFF_S = 0; private const int SIG_BAC_ME_ONOFF_C = 1; private const int SIG_BAC_ME_MODE_IC_S = 2; private const int SIG_BAC_ME_MODE_LOSS_S = 3; private const int SIG_BAC_ME_MODE_ATH_S = 4; private const int SIG_BAC_ME_MODE_IC_C = 5; private const int SIG_BAC_ME_MODE_LOSS_C = 6; private const int SIG_BAC_ME_MODE_ATH_C = 7; private const int SIG_BAC_ME_FANSPEED_IC_S = 8; private const int SIG_BAC_ME_FANSPEED_LOSS_S = 9; private const int SIG_BAC_ME_FANSPEED_IC_C = 10; private const int SIG_BAC_ME_FANSPEED_LOSS_C = 11; private const int SIG_BAC_ME_VANES_IC_S = 12; private const int SIG_BAC_ME_VANES_IC_C = 13; private const int SIG_BAC_ME_SETPOINT_IC_S = 14; private const int SIG_BAC_ME_SETPOINT_ATH_S = 15; private const int SIG_BAC_ME_SETPOINT_IC_C = 16; private const int SIG_BAC_ME_SETPOINT_ATH_C = 17; private const int SIG_BAC_ME_AMB_TEMP_S = 18; private const int SIG_BAC_ME_OP_STATUS_S = 19; private const int SIG_BAC_ME_OP_STATUS_C = 20; private const int SIG_BAC_ME_OP_TIME_x100_S = 21; private const int SIG_BAC_ME_OP_TIME_d100_S = 22; private const int SIG_BAC_ME_ERR_STATUS_S = 23; private const int SIG_BAC_ME_ERR_CODE_S = 24; private const int SIG_BAC_ME_ERR_RESET_C = 25; private const int SIG_BAC_ME_MODEL_S = 26; private const int SIG_BAC_ME_ALLOW_ONOFF_PANEL_S = 27; private const int SIG_BAC_ME_ALLOW_ONOFF_PANEL_C = 28; private const int SIG_BAC_ME_ALLOW_MODE_PANEL_S = 29; private const int SIG_BAC_ME_ALLOW_MODE_PANEL_C = 30; private const int SIG_BAC_ME_ALLOW_SETPOINT_PANEL_S = 31; private const int SIG_BAC_ME_ALLOW_SETPOINT_PANEL_C = 32; private const int SIG_BAC_ME_ALLOW_FILTERRESET_PANEL_S = 33; private const int SIG_BAC_ME_ALLOW_FILTERRESET_PANEL_C = 34; private const int SIG_BAC_ME_ALLOW_FANSPEED_PANEL_S = 35; private const int SIG_BAC_ME_ALLOW_FANSPEED_PANEL_C = 36; private const int SIG_BAC_ME_ALLOW_VANES_PANEL_S = 37; private const int SIG_BAC_ME_ALLOW_VANES_PANEL_C = 38; private const int SIG_BAC_ME_ALLOW_TIMER_PANEL_S = 39; private const int SIG_BAC_ME_ALLOW_TIMER_PANEL_C = 40; private const int SIG_BAC_ME_SETBACK_CONTROL_S = 41; private const int SIG_BAC_ME_SETBACK_CONTROL_C = 42; private const int SIG_BAC_ME_MIN_COOL_SETPOPINT_S = 43; private const int SIG_BAC_ME_MIN_COOL_SETPOPINT_C = 44; private const int SIG_BAC_ME_MAX_COOL_SETPOPINT_S = 45; private const int SIG_BAC_ME_MAX_COOL_SETPOPINT_C = 46; private const int SIG_BAC_ME_MIN_HEAT_SETPOPINT_S = 47; private const int SIG_BAC_ME_MIN_HEAT_SETPOPINT_C = 48; private const int SIG_BAC_ME_MAX_HEAT_SETPOPINT_S = 49; private const int SIG_BAC_ME_MAX_HEAT_SETPOPINT_C = 50; private const int SIG_BAC_ME_MIN_AUTO_SETPOPINT_S = 51; private const int SIG_BAC_ME_MIN_AUTO_SETPOPINT_C = 52; private const int SIG_BAC_ME_MAX_AUTO_SETPOPINT_S = 53; private const int SIG_BAC_ME_MAX_AUTO_SETPOPINT_C = 54; private const int SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_S = 55; private const int SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_C = 56; private const int SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_S = 57; private const int SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_C = 58; private const int SIG_BAC_ME_AUTO_HEAT_LOWER_DUAL_SETPOINT_S = 59; private const int SIG_BAC_ME_AUTO_HEAT_LOWER_DUAL_SETPOINT_C = 60; private const int SIG_BAC_ME_HEATING_ECO_SETPOINT_S = 61; private const int SIG_BAC_ME_HEATING_ECO_SETPOINT_C = 62; private const int SIG_BAC_ME_AUTOSINGLE_SETPOINT_S = 63; private const int SIG_BAC_ME_AUTOSINGLE_SETPOINT_C = 64; private const int SIG_BAC_ME_HOTWATER_SETPOINT_S = 65; private const int SIG_BAC_ME_HOTWATER_SETPOINT_C = 66; private const int SIG_BAC_ME_SETBACK_UPPER_SETPOINT_S = 67; private const int SIG_BAC_ME_SETBACK_UPPER_SETPOINT_C = 68; private const int SIG_BAC_ME_SETBACK_LOWER_SETPOINT_S = 69; private const int SIG_BAC_ME_SETBACK_LOWER_SETPOINT_C = 70; private const int SIG_BAC_ME_ANTIFREEZE_SETPOINT_S = 71; private const int SIG_BAC_ME_ANTIFREEZE_SETPOINT_C = 72; private const int SIG_BAC_ME_COOLING_SETPOINT_S = 73; private const int SIG_BAC_ME_COOLING_SETPOINT_C = 74; private const int SIG_BAC_ME_ROOM_HUMIDITY_S = 75; private const int SIG_BAC_ME_BRIGHTNESS_S = 76; private const int SIG_BAC_ME_OCCUPANCY_S = 77; private const int SIG_BAC_ME_OUTDOOR_TEMP_S = 78; private const int SIG_BAC_ME_FILTER_STATUS_S = 79; private const int SIG_BAC_ME_DIRTY_FILTER_RESET_S = 80; private const int SIG_BAC_ME_CONS_YESTERDAY = 81;
        /// <summary>
        /// The consumption ids 81 to 89 continue the group table. Groups get them only while
        /// mExternal.ConsumptionFunc.Enabled is true: three (YESTERDAY, TODAY, TOTAL) in
        /// GENERAL_CONSUMPTION signal mode and six (the HEAT and COOL variants) in any other mode.
        /// </summary>
        private const int SIG_BAC_ME_CONS_TODAY = 82; private const int SIG_BAC_ME_CONS_TOTAL = 83; private const int SIG_BAC_ME_CONS_YESTERDAY_HEAT = 84; private const int SIG_BAC_ME_CONS_TODAY_HEAT = 85; private const int SIG_BAC_ME_CONS_TOTAL_HEAT = 86; private const int SIG_BAC_ME_CONS_YESTERDAY_COOL = 87; private const int SIG_BAC_ME_CONS_TODAY_COOL = 88; private const int SIG_BAC_ME_CONS_TOTAL_COOL = 89;
        /// <summary>
        /// Unit error-code ids, IU for indoor units and OU for outdoor units. They are read only in
        /// the unit branches of the naming, allowed-value and instance methods, so there they do
        /// not collide with the general or group values 0 and 1.
        /// </summary>
        private const int SIG_BAC_ME_IU_ERROR_CODE_S = 0; private const int SIG_BAC_ME_OU_ERROR_CODE_S = 1;

        #endregion parser_signals_identifiers

        /// <summary>
        /// Internal BACnet side. Its BacObjects list is index-aligned with mExternal.MeObjects. The
        /// constructor forwards its grid, cell and save events to this project's own events.
        /// </summary>
        public InternalBacNet mInternal { get; set; } = null;
        /// <summary>
        /// External side. It holds MeObjects, the G50List controller and group tree,
        /// ConsumptionFunc, the license limits MaxControllers and MaxGroups, and the Enabled list
        /// used during export.
        /// </summary>
        public ExternalME mExternal { get; set; } = null;
        /// <summary>
        /// Binary-input extra protocol. PreXBLActions creates a new instance only when consumption
        /// is enabled with BINARY_INPUTS meter input, and CreateExtraXBLNode reads it when
        /// ExternalExtraProtocol is BI.
        /// </summary>
        private ExternalBinaryInputs mExtraBI = null;
        /// <summary>
        /// MBM extra protocol. PreXBLActions creates it only when consumption is enabled with MBM
        /// meter input, and CreateConversionsTable and CreateExtraXBLNode use it in that mode.
        /// </summary>
        private ExternalMbm mExtraMBM = null;

        /// <summary>
        /// UpdateSignalsGridView asks the grid to reload every row. UpdateThisSignalGridView
        /// carries a CellModificationModel as sender for a single cell. UpdateNeedSave marks the
        /// project unsaved. StopUpdateSignalsGridView is raised from the external form's StopUpdate
        /// event.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        public override event EventHandler UpdateThisSignalGridView;

        public override event EventHandler UpdateNeedSave;

        public override event EventHandler StopUpdateSignalsGridView;

        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;

        /// <summary>
        /// To control the concurrency in the EnableGroup function
        /// </summary>
        private readonly Mutex enableGroupsMutex;

        /// <summary>
        /// Communication object used by the external protocol form
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// Instantiate a ME_AC_RTair jalvirix extenal protocol, creates protcol instances for each element and suscribe to its events
        /// </summary>
        public JalvirixProjectBACnetME_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // Starts with an empty address store. While it stays empty, GetBACInstanceFromMe finds
            // no user address even in CUSTOM mode and falls back to its formula. StoreUserAddress
            // fills the store as rows are edited.
            this.AddressesStorer = new StoredHvacAddresses();
            // The initializeForm flag is passed on to both protocol objects.
            this.mInternal = new InternalBacNet(initializeForm);
            // The internal grid-refresh event and the plain UpdateSignalsGridView event both end
            // in UpdateSignals, which re-raises this project's UpdateSignalsGridView with an
            // empty-string sender.
            this.mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            this.mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            this.mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            this.mInternal.UpdateSignalsGridView += UpdateSignals;
            // No events are subscribed on the external protocol object here. LoadExternalForm
            // hooks the external form's events instead.
            this.mExternal = new ExternalME(initializeForm);
            this.OemCodes.Add(0);
            // Serializes EnableGroup. Two group toggles must not interleave the ConfigID shifting
            // and insertion that each one performs on both object lists.
            this.enableGroupsMutex = new Mutex();
        }

        #region params

        public override AppId ApplicationID
        {
            get
            {
                // Fixed identifiers for this project type. They do not depend on any project
                // state.
                return AppId.ME_AC_BAC;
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
        /// Return if this protocol is allowed to generate Serial Protocol 700 events
        /// </summary>
        public override bool Serie700Allowed()
        {
            return true;
        }

        /// <summary>
        /// Return if this protocol is allowed to generate the wiring diagram
        /// </summary>
        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Send to the Internal protocol the XML document info about its own configuration
        /// </summary>
        /// <param name="node">Node from which internal protocol has to recover the info</param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            // This method and the XML and XBL builders below hand the whole node to the matching
            // protocol object. This project adds nothing of its own to those nodes.
            this.mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Send to the External protocol the XML document info about its own configuration
        /// </summary>
        /// <param name="node">Node from which external protocol has to recover the info</param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            this.mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Ask the internal protocol for its own XML configuration
        /// </summary>
        /// <param name="node">XML node ready to insert its own configuration</param>
        /// <param name="xDoc">Complete XML document from which the result will be extracted</param>
        /// <returns>The node with all the internal protocol configuration</returns>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return this.mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Ask the external protocol for its own XML configuration
        /// </summary>
        /// <param name="node">XML node ready to insert its own configuration</param>
        /// <param name="xDoc">Complete XML document from which the result will be extracted</param>
        /// <returns>The node with all the external protocol configuration</returns>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return this.mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Create the internal protocol node in the XBL file
        /// </summary>
        /// <param name="internalNode">Returned internal XBL</param>
        /// <param name="messageError">Error message if something fails</param>
        /// <returns>True if everything is correct</returns>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return this.mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Create the external protocol node in the XBL file
        /// </summary>
        /// <param name="externalNode">Returned external XBL</param>
        /// <param name="messageError">Error message if something fails</param>
        /// <returns>True if everything is correct</returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return this.mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Create the extra protocol node in the XBL file
        /// </summary>
        /// <param name="extraNode">Returned external XBL</param>
        /// <param name="messageError">Error message if something fails</param>
        /// <returns>True if everything is correct</returns>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // Chooses the extra node from ExternalExtraProtocol as PreXBLActions left it. BI goes
            // to mExtraBI. Any other value is handed to mExtraMBM, which PreXBLActions creates
            // only in MBM mode.
            if (this.ExternalExtraProtocol == ExternalExtra_Protocol.BI)
            {
                return this.mExtraBI.CreateExternalXBLNode(out extraNode, out messageError);
            }

            return this.mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError);
        }

        /// <summary>
        /// Perform actions on code just before the XBL generation
        /// </summary>
        /// <param name="messageError">Error message if something fails</param>
        /// <returns>True if everything is correct</returns>
        public override bool PreXBLActions(out string messageError)
        {
            // The steps run in a fixed order. First the link table and extra protocol are reset
            // and the meters are set up. Then active pairs are copied into the Enabled lists and
            // linked both ways, and the extra protocol and conversion tables are built. Only then
            // is each BACnet object's ExternalID replaced by the ID built from its external
            // partner, before the alarm, fault and state tables are built. Any exception is logged
            // and reported as the generic pre-XBL error with false.
            messageError = "";
            try
            {
                //Reset conversions for the project Link Table
                this.ProjectLinkTable.ClearTable();

                //Reset the structure for the extra protocol
                this.ExternalExtraProtocol = ExternalExtra_Protocol.NONE;

                //Check if it will be necessary an extra protocol for the consumption function
                if (this.mExternal.ConsumptionFunc.Enabled && this.mExternal.ConsumptionFunc.InputMode == Common_classes.Models.Consumption.MeterInputMode.BINARY_INPUTS)
                {
                    // BINARY_INPUTS mode. A new binary-input protocol receives a copy of every
                    // meter, enabled or not, in the order of ConsumptionFunc.Meters.
                    this.ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    this.mExtraBI = new ExternalBinaryInputs();
                    this.mExtraBI.EnabledEnergyMeterList = new List<Common_classes.Models.Consumption.EnergyMeter>();

                    //Disable those energy meters that do not have any unit assigned
                    int meterIdx = 0;
                    // meterIdx is the meter's position in Meters and is matched against each
                    // assignment's MeterIndex. A meter is enabled only when some assignment for it
                    // lists at least one unit. Example: with three meters and a single assignment
                    // {MeterIndex 1, two units}, meters 0 and 2 are disabled and meter 1 is
                    // enabled. Enabled is written on the meters held by mExternal.ConsumptionFunc.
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

                        // The copy is taken after Enabled is written, so the binary-input protocol
                        // sees the value just computed.
                        this.mExtraBI.EnabledEnergyMeterList.Add(new Common_classes.Models.Consumption.EnergyMeter(meter));

                        meterIdx++;
                    }
                }
                else if (this.mExternal.ConsumptionFunc.Enabled && this.mExternal.ConsumptionFunc.InputMode == Common_classes.Models.Consumption.MeterInputMode.MBM)
                {
                    // MBM mode applies the same enable rule to the meters. It leaves
                    // EnabledMbmObjects as a new empty list here; InitializeExtraMBMStructure
                    // receives the protocol later, after the objects are linked.
                    this.ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    this.mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false);
                    this.mExtraMBM.EnabledMbmObjects = new List<MbmObject>();

                    //Disable those energy meters that do not have any unit assigned
                    int meterIdx = 0;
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

                //Get the enabled Objects from both sides
                this.mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                this.mInternal.ErrorSignals = new List<BACNetSrvObject>();
                this.mExternal.EnabledMEObjects = new List<MeObject>();
                // Index i walks BacObjects and MeObjects together, which needs both lists to have
                // the same length and order. Only Active BACnet objects are kept, and each one's
                // partner is added to EnabledMEObjects at the same position.
                for (int i = 0; i < this.mInternal.BacObjects.Count; i++)
                {
                    if (this.mInternal.BacObjects[i].Active)
                    {
                        BACNetSrvObject newObj = new BACNetSrvObject(this.mInternal.BacObjects[i]);
                        // ExternalID temporarily holds the partner's position in EnabledMEObjects,
                        // which is the count before the add. Example: the third active object gets
                        // 2, and its partner is EnabledMEObjects[2]. The value is stored as a
                        // short; the largest MaxObjects set by UpdateProjectLicense, 9009, fits.
                        newObj.ExternalID = (short)mInternal.EnabledBacObjects.Count;

                        // With AutoBacName on, the exported name is rebuilt from the partner's
                        // controller, signal, group, unit and indoor flag, replacing the stored
                        // name in the copy.
                        if (this.mInternal.AutoBacName)
                        {
                            newObj.Name = this.GetBACNameFromIndex(this.mExternal.MeObjects[i].G50ID, this.mExternal.MeObjects[i].SignalSpecIndex, this.mExternal.MeObjects[i].GroupID, this.mExternal.MeObjects[i].UnitID, this.mExternal.MeObjects[i].IsIndoorSignal);
                        }

                        this.mInternal.EnabledBacObjects.Add(newObj);
                        this.mExternal.EnabledMEObjects.Add(this.mExternal.MeObjects[i]);
                    }
                }
                // Sorting by ObjectID reorders only the BACnet copies. EnabledMEObjects keeps its
                // order and is reached through ExternalID from here on.
                this.mInternal.EnabledBacObjects = this.mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

                // Builds BacObjectIdTable from the enabled objects. The next loop reads the
                // ExternalID of each entry in that table.
                this.mInternal.FillBacOnbjectAuxTable();

                //Set the ExternalID to the BACnet objects
                for (int i=0; i<this.mInternal.BacObjectIdTable.Count; i++)
                {
                    // Each table entry that carries a link (anything but -1) gives the external
                    // object it points to the entry's table position as that object's ExternalID.
                    // After this loop, the link runs in both directions.
                    int externalID = this.mInternal.BacObjectIdTable[i].ExternalID;
                    if (externalID != -1)
                    {
                        this.mExternal.EnabledMEObjects[externalID].ExternalID = (short)i;
                    }
                }

                this.mExternal.UpdateG50CommError();

                //Initialize the extra protocol
                if (this.mExternal.ConsumptionFunc.Enabled && this.mExternal.ConsumptionFunc.InputMode == Common_classes.Models.Consumption.MeterInputMode.BINARY_INPUTS)
                {
                    // Passed by ref, so InitializeExtraBIStructure may replace the instance held
                    // in mExtraBI.
                    this.mExternal.InitializeExtraBIStructure(ref this.mExtraBI);
                }
                else if (this.mExternal.ConsumptionFunc.Enabled && this.mExternal.ConsumptionFunc.InputMode == Common_classes.Models.Consumption.MeterInputMode.MBM)
                {
                    // The second argument is the value of SIG_BAC_ME_SETPOINT_ATH_S, which is 15.
                    // Only the number is used in this call.
                    this.mExternal.InitializeExtraMBMStructure(ref this.mExtraMBM, SIG_BAC_ME_SETPOINT_ATH_S);
                }

                //Create conversion table
                this.CreateConversionsTable();

                //Now that the conversions are created, get the external objects from the ExternalID
                for (int i = 0; i < this.mInternal.EnabledBacObjects.Count; i++)
                {
                    // EnabledMEObjects[ExternalID] finds the partner only while ExternalID is
                    // still the position set above. For that reason each object's lookup and its
                    // rewrite happen together. Copies of both objects are made, and the new BACnet
                    // copy replaces the entry at the same index, so the ObjectID order is kept.
                    BACNetSrvObject newInternalObj = new BACNetSrvObject(this.mInternal.EnabledBacObjects[i]);
                    MeObject newMeObj = new MeObject(this.mExternal.EnabledMEObjects[newInternalObj.ExternalID]);

                    // After this assignment, ExternalID no longer indexes EnabledMEObjects. It
                    // holds the value ConstructMEExternalID builds from the external object.
                    newInternalObj.ExternalID = JalvirixMe.ConstructMEExternalID(newMeObj);

                    //Set the same Config order
                    this.mInternal.EnabledBacObjects[i] = newInternalObj;
                }

                //Create the Alarm, Fault and Miscelaneous tables
                this.mInternal.ProcIdGenerator = 0;
                // ProcIdGenerator is set back to 0 right before the alarm, fault and state tables
                // are built, so every export starts it from the same value.
                this.mInternal.CreateAlarmFaultTables();

                //Create the State Texts table
                this.mInternal.CreateStatesTable();

            }
            catch (Exception ex)
            {
                // The exception detail goes to SessionLog. The caller receives only the generic
                // resource text.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds ActiveConversions by appending the internal entries, then the external ones, then
        /// the MBM extra protocol's entries when that mode is active. All three use the same filter
        /// and operation lists. ActiveMappings is assigned mRemappings. Errors are logged and not
        /// rethrown, so PreXBLActions goes on with whatever was appended.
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
        /// Perform actions on code just after the XBL generation
        /// </summary>
        /// <param name="messageError">Error message if something fails</param>
        /// <returns>True if everything is correct</returns>
        public override bool PostXBLActions(out string messageError)
        {
            // PreXBLActions sorted only the Enabled copies, so BacObjects itself is put back in
            // ConfigID order here. Index-based code in this class expects position and ConfigID to
            // agree.
            messageError = "";
            try
            {
                //Sort internal objects by Cfg Id, useful for imports
                this.mInternal.BacObjects = this.mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();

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
        /// Checks the project objects in the XBL of the internal protocol
        /// Checks the robustness of registers in the ScadaTableXblXML
        /// Checks the limit cases where the conversions can fail
        /// </summary>
        /// <param name="messageError">Error message if something fails</param>
        /// <returns>True if everything is correct</returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // Both checks write the same out parameter. The external check runs only if the
            // internal one passes, so on failure the message comes from whichever check failed.
            if (this.mInternal.CheckObjectsAfterXblActions(out messageError) && this.mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Update signals in the protocol from the recovered from the XBL file
        /// </summary>
        /// <param name="xblInfo">Objects recovered from the XBL</param>
        /// <returns>True if everything is correct</returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Only the third element of xblInfo is read, and it is cast to XblNode. A shorter
                // list or another element type throws, which is logged and returned as false.
                this.mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Updates the Max Controllers and Max Groups depending on the license
        /// </summary>
        /// <param name="appLicense">License to assign to the modgate</param>
        public override void UpdateProjectLicense(string appLicense)
        {
            // The license string should hold a numeric feature ID, and each case sets the
            // controller and group limits. A string that does not parse falls back to 2
            // controllers and 50 groups, the largest pair set here.
            if (int.TryParse(appLicense, out int licenseFeature))
            {
                switch (licenseFeature)
                {
                    case (int)ModgateFeatureID.S700XL_L2:
                        this.mExternal.MaxControllers = 2;
                        this.mExternal.MaxGroups = 50;
                        break;
                    case (int)ModgateFeatureID.S700XL:
                        this.mExternal.MaxControllers = 1;
                        this.mExternal.MaxGroups = 50;
                        break;
                    case (int)ModgateFeatureID.S700XXL:
                        this.mExternal.MaxControllers = 2;
                        this.mExternal.MaxGroups = 50;
                        break;
                    case (int)ModgateFeatureID.S700S:
                        this.mExternal.MaxControllers = 1;
                        this.mExternal.MaxGroups = 15;
                        break;
                    // Numeric IDs without a case get 1 controller and 15 groups, the same limits
                    // as S700S.
                    default:
                        this.mExternal.MaxControllers = 1;
                        this.mExternal.MaxGroups = 15;
                        break;
                }
            }
            else
            {
                this.mExternal.MaxControllers = 2;
                this.mExternal.MaxGroups = 50;
            }

            // Signal ceiling: 9 plus 10 × 9 for each controller-and-group slot. Examples: 2
            // controllers × 50 groups gives 9 + 90 × 100 = 9009; 1 × 15 gives 9 + 90 × 15 = 1359.
            // Both protocols receive the same limit.
            this.mInternal.MaxObjects = 9 + 10 * 9 * (this.mExternal.MaxGroups * this.mExternal.MaxControllers);
            this.mExternal.MaxObjects = 9 + 10 * 9 * (this.mExternal.MaxGroups * this.mExternal.MaxControllers);
        }

        public override int GetMaxLicense()
        {
            return 2;
        }

        #endregion params

        #region accesors

        /// <summary>
        /// Gets the number of objects which are enabled in the protocol
        /// </summary>
        public override int GetActiveSignals()
        {
            // Counts objects whose Active flag is set on the BACnet side. Whether the external
            // device is enabled is not considered here, unlike in CheckLicense.
            int result = 0;
            foreach (var item in this.mInternal.BacObjects)
            {
                if (item.Active)
                {
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the maximum number of signals allowed in the application
        /// </summary>
        public override int GetMaxSignals()
        {
            // Returns the limit last written by UpdateProjectLicense, or whatever mInternal held
            // before that ran.
            return this.mInternal.MaxObjects;
        }

        /// <summary>
        /// This method is used to detect automatically the license type for the model and to show it in the form
        /// </summary>
        /// <param name="appLicense">License value</param>
        /// <returns>With and format allowed</returns>
        internal static string GetLicenseComment(string appLicense)
        {
            // Text describing a feature ID. S700XL gives 50 groups, S700XXL 100, S700S 15. Any
            // other number gets the 15-group text, and a non-numeric string gets "-".
            if (int.TryParse(appLicense, out int licenseFeature))
            {
                switch (licenseFeature)
                {
                    case (int)ModgateFeatureID.S700XL:
                        return "50 Groups";

                    case (int)ModgateFeatureID.S700XXL:
                        return "100 Groups";

                    case (int)ModgateFeatureID.S700S:
                        return "15 Groups";

                    default:
                        return "15 Groups";
                }
            }
            else
            {
                return "-";
            }
        }

        #endregion accesors

        #region data_methods

        /// <summary>
        /// Update the signals grid view, when values are received from all the protocols
        /// </summary>
        /// <param name="sender">Event sender element</param>
        /// <param name="e">Event argumets</param>
        private void UpdateSignals(object sender, EventArgs e)
        {
            // Re-raised with an empty-string sender, whichever protocol object raised the original
            // event.
            this.UpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// Update a specific signal value in the signals grid view. Evento callback of each internal/external protocol
        /// </summary>
        /// <param name="sender">Event sender element</param>
        /// <param name="e">Event argumets</param>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel. It is passed on unchanged as the sender
            // of UpdateThisSignalGridView.
            CellModificationModel cellModification = (CellModificationModel)sender;
            this.UpdateThisSignalGridView(cellModification, e);
        }

        /// <summary>
        /// Generate the actions to be executed in the faceplate when some events are trigered in the internal protocol
        /// </summary>
        /// <param name="sender">Event sender element</param>
        /// <param name="e">Event argumets</param>
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            // Forwards the save flag with an empty-string sender.
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Do checks on the object and/or the datagridview row in order to check any especific specification that can't be controlled in the faceplate
        /// </summary>
        /// <param name="dataGridViewRow">Datagridview row of the input</param>
        /// <param name="indexChanged">Index of the cell that changes</param>
        /// <param name="rowIndex">Index of the row that changes</param>
        /// <returns>The row with its read only cells updated</returns>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Get information of the selected row
            int objId = Convert.ToInt32(dataGridViewRow.Cells[0].Value) - 1;

            // Sets which cells of the row can be edited. The BACnet name is editable only when
            // AutoBacName is off. The instance is editable only when instance mode is not FIXED.
            // Description, config ID, state count, map value, BACnet type and units are always
            // read-only here.
            if (this.mInternal.AutoBacName)
            {
                dataGridViewRow.Cells[this.mInternal.COL_BACNAME].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[this.mInternal.COL_BACNAME].ReadOnly = false;
            }

            dataGridViewRow.Cells[this.mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[this.mInternal.COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[this.mInternal.COL_NUMSTATES].ReadOnly = true;
            dataGridViewRow.Cells[this.mInternal.COL_MAPVALUE].ReadOnly = true;
            dataGridViewRow.Cells[this.mInternal.COL_BACTYPE].ReadOnly = true;
            dataGridViewRow.Cells[this.mInternal.COL_UNITS].ReadOnly = true;

            if (this.mInternal.InstanceMode == BacInstanceMode.FIXED)
            {
                dataGridViewRow.Cells[this.mInternal.COL_BACID].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[this.mInternal.COL_BACID].ReadOnly = false;
            }

            //Unit Type and P/S signals are not changeable
            dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_INDEX].ReadOnly = true;
            // External columns follow the internal ones in the combined row, so each external
            // column index is offset by mInternal.ColumnsCount. Index, group and controller are
            // read-only.
            dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_GROUP].ReadOnly = true;
            dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_CONTROLLER].ReadOnly = true;

            // The row passed in is changed in place and also returned.
            return dataGridViewRow;
        }

        /// <summary>
        /// Create the list of datagridviewrows to be shown in the faceplate information. Inserts the value into the last column
        /// </summary>
        /// <param name="rows">Return rows list</param>
        /// <param name="errorMessage">Message of error is something fails. Empty string otherwise</param>
        /// <returns>True if properly generated</returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Builds one row per object index: internal cells first, then external cells, then
            // conversion cells when those are enabled. If any row throws, no rows are returned,
            // and the error text carries the exception message.
            List<DataGridViewRow> datagridviewRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    if (mInternal.AutoBacName)
                    {
                        // With AutoBacName on, the generated name is passed in so the row shows it
                        // instead of the stored Name.
                        mInternal.PopulateRow(ref row, i, null, false, true, GetBACNameFromIndex(mExternal.MeObjects[i].G50ID, mExternal.MeObjects[i].SignalSpecIndex, mExternal.MeObjects[i].GroupID, mExternal.MeObjects[i].UnitID, mExternal.MeObjects[i].IsIndoorSignal));
                    }
                    else
                    {
                        mInternal.PopulateRow(ref row, i, null, false, true);
                    }
                    this.mExternal.PopulateRow(ref row, i);

                    // Conversion cells are added only when ConversionsEnabled returns true.
                    // GetSpecificColumnHeaders uses the same test, so headers and cells stay in
                    // step.
                    if (this.ConversionsEnabled())
                    {
                        this.PopulateExtraParameters(ref row, i);
                    }

                    // Every cell in the row gets the colour GetRowBackColor picks for this object:
                    // general, virtual or by group parity.
                    Color colorcell = this.GetRowBackColor(i);
                    foreach (var cell in row.Cells)
                    {
                        ((DataGridViewCell)cell).Style.BackColor = colorcell;
                    }

                    datagridviewRows.Add(row);
                    // The row is already in the result list. Visibility and read-only changes made
                    // after the add apply to the same row object.
                    this.ApplyRowVisualization(row, i);

                    this.CheckThisRowSpecific(row, -1, rowIndex: -1);
                }
            }
            catch (Exception ex)
            {
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                SessionLog.WriteError(errorMessage, ex);

                rows = null;
                return false;
            }

            rows = datagridviewRows;

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Adds two cells. The first is a text cell listing the object's filters, operations and
        /// map index. The second is a button cell that opens the conversion selector. The button
        /// handler writes the chosen conversions back into both protocol lists and into the text
        /// cell one column to its left.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            //Create the parameters cell
            DataGridViewTextBoxCell cellParameters = new DataGridViewTextBoxCell();
            cellParameters.Value = "";

            //Create the selector cell
            DataGridViewTextButtonCell cellSelector = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = delegate (object o, TextButton.TextButtonEventArgs e)
                {
                    // The handler expects the button control's grandparent to be the DataGridView.
                    // The first selected cell is the clicked button cell.
                    Control input = (Control)o;
                    DataGridViewCell dataGridViewCell = ((DataGridView)input.Parent.Parent).SelectedCells[0];

                    // Get information of the selected row
                    i = Convert.ToInt32(dataGridViewCell.OwningRow.Cells[0].Value) - 1;

                    // i is re-read from the row's first cell (shown 1-based, hence the minus one)
                    // rather than using the value captured when the cell was built. The parameters
                    // text cell is the column directly left of the button on the same row.
                    DataGridViewCell dataGridViewParameters = ((DataGridView)input.Parent.Parent).Rows[dataGridViewCell.RowIndex].Cells[dataGridViewCell.ColumnIndex - 1];

                    // The selector works on conversion wrappers of the current internal and
                    // external objects. Its results are applied only when SaveResults is true
                    // after the dialog closes.
                    ConversionObject internalObject = new ConversionObject(this.mInternal.BacObjects[i]);
                    ConversionObject externalbject = new ConversionObject(this.mExternal.MeObjects[i]);

                    using (var conversionSelector = new frmSelectConversion(this.mFilters, this.mOperations, internalObject, externalbject, Internal_Protocol.BACNET, External_Protocol.HISENSE))
                    {
                        conversionSelector.StartPosition = FormStartPosition.CenterParent;
                        conversionSelector.ShowDialog();

                        if (conversionSelector.SaveResults)
                        {
                            // ReplaceConversions returns new objects, which are stored back at
                            // index i on both sides, so the lists stay aligned.
                            this.mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(this.mInternal.BacObjects[i], conversionSelector.InternalObject, conversionSelector.MAPIndex);
                            this.mExternal.MeObjects[i] = JalvirixConversion.ReplaceConversions(this.mExternal.MeObjects[i], conversionSelector.ExternalObject);

                            // The row counts as having conversions when any filter or operation
                            // list is non-empty, or when a map index other than -1 or 255 is set
                            // on a multistate object. Otherwise the text is cleared and the button
                            // shows "-".
                            if (conversionSelector.InternalObject.FilterIDs.Count > 0 ||
                                conversionSelector.InternalObject.OperationIDs.Count > 0 ||
                                conversionSelector.ExternalObject.FilterIDs.Count > 0 ||
                                conversionSelector.ExternalObject.OperationIDs.Count > 0 ||
                                (conversionSelector.MAPIndex != -1 && conversionSelector.MAPIndex != 255 && JalvirixBACnet.ObjectIsMultistate(this.mInternal.BacObjects[i])))
                            {
                                dataGridViewParameters.Value = JalvirixConversion.CreateStringFromConversions(conversionSelector.InternalObject.FilterIDs, conversionSelector.InternalObject.OperationIDs, conversionSelector.ExternalObject.FilterIDs, conversionSelector.ExternalObject.OperationIDs, conversionSelector.MAPIndex);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                dataGridViewParameters.Value = "";
                                e.Text = "-";
                            }
                            // Marks the project unsaved only after a saved change. e.Handled is
                            // set whether or not anything was saved.
                            this.UpdateNeedSave(string.Empty, e);
                        }
                    }
                    e.Handled = true;
                }
            };

            // The initial text comes from the stored objects: any filter or operation on either
            // side, or a MapIndex other than -1, shows the enabled label.
            if (this.mInternal.BacObjects[i].FilterIDs.Count > 0 ||
                this.mInternal.BacObjects[i].OperationIDs.Count > 0 ||
                this.mExternal.MeObjects[i].FilterIDs.Count > 0 ||
                this.mExternal.MeObjects[i].OperationIDs.Count > 0 ||
                this.mInternal.BacObjects[i].MapIndex != -1)
            {
                cellParameters.Value = JalvirixConversion.CreateStringFromConversions(this.mInternal.BacObjects[i].FilterIDs, this.mInternal.BacObjects[i].OperationIDs, this.mExternal.MeObjects[i].FilterIDs, this.mExternal.MeObjects[i].OperationIDs, this.mInternal.BacObjects[i].MapIndex);
                cellSelector.Value = Properties.Resources.text_enabled;
            }
            else
            {
                cellSelector.Value = "-";
            }

            row.Cells.Add(cellParameters);
            row.Cells.Add(cellSelector);

            // Virtual objects still get both cells, but their selector cannot be edited.
            if (this.mInternal.BacObjects[i].IsVirtual)
            {
                cellSelector.ReadOnly = true;
            }
        }

        /// <summary>
        /// Create a new datagridview with the modified objects to be send to the interface
        /// </summary>
        /// <param name="oldDataRow">Modified datagridview row</param>
        /// <param name="rowIndex">Index of the modified datagridview row</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Splits an edited combined row back into its two halves and saves each one into its
            // protocol list. The object index is the number in the first cell minus one, because
            // the grid shows it 1-based.
            DataGridViewRow newRow;
            int newRowIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            newRow = new DataGridViewRow();
            // Cells 0 up to the internal column count go to the internal side. Example: with 10
            // internal columns, cells 0 to 9 are cloned into the row passed to
            // mInternal.SaveThisRow.
            for (int i = 0; i < this.mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                // Value is assigned explicitly on each clone, so the new row carries the edited
                // value.
                cell.Value = oldDataRow.Cells[i].Value;
                newRow.Cells.Add(cell);
            }

            this.mInternal.SaveThisRow(newRow, newRowIndex);

            newRow = new DataGridViewRow();
            // The next block of cells, one per external column, goes to the external side.
            // Example: with 10 internal and 6 external columns, cells 10 to 15 go to mExternal.
            // Any conversion cells after that are not read here.
            for (int i = this.mInternal.GetInternalCols().Count; i < this.mInternal.GetInternalCols().Count + this.mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                newRow.Cells.Add(cell);
            }

            this.mExternal.SaveThisRow(newRow, newRowIndex);

            // Runs after both halves are saved, so the BacInstance and Active flag it records are
            // the edited values.
            this.StoreUserAddress(newRowIndex);
        }

        /// <summary>
        /// Records this object's instance and Active flag in AddressesStorer under a key made from
        /// the signal, the group or unit, and the controller. The key uses the same split that
        /// GetBACInstanceFromMe and CreateMEBACnetObject look up, so a user instance comes back
        /// when signals are regenerated in CUSTOM mode.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            MeObject meObj = this.mExternal.MeObjects[idxConfig];
            // UnitID -1 marks a group or general signal. Those use GroupID as the unit-side index
            // and have no outdoor index.
            bool isUnitSignal = meObj.UnitID != -1;
            // An indoor unit puts its UnitID where a group signal puts its GroupID. An outdoor
            // unit puts it in OuIndex and leaves the other index at -1.
            HvacCharacter hvacChar = new HvacCharacter()
            {
                Signal = this.mExternal.MeObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = isUnitSignal ? (meObj.IsIndoorSignal ? meObj.UnitID : -1) : meObj.GroupID,
                OuIndex = isUnitSignal && !meObj.IsIndoorSignal ? meObj.UnitID : -1,
                PortIndex = meObj.G50ID,
            };

            this.AddressesStorer.AddItem(hvacChar, this.mInternal.BacObjects[idxConfig].BacInstance.ToString(), this.mInternal.BacObjects[idxConfig].Active, this.mInternal.InstanceMode == BacInstanceMode.CUSTOM);
        }

        /// <summary>
        /// Removes the same index from both lists so they stay aligned, then runs ReorderIdxConfigs
        /// on each side. Callers pass ConfigID as the index and delete from the highest ConfigID
        /// down, because List.RemoveAt leaves every lower index where it was.
        /// </summary>
        public override void DeleteObject(int index)
        {
            this.mInternal.BacObjects.RemoveAt(index);
            this.mExternal.MeObjects.RemoveAt(index);

            //Reorder idxConfigs
            this.mInternal.ReorderIdxConfigs();
            this.mExternal.ReorderIdxConfigs();
        }

        public override bool IsRemovableRow(int index)
        {
            // Fixed objects cannot be removed. Removability depends only on the BACnet side's
            // IsFixed flag.
            if (this.mInternal.BacObjects[index].IsFixed)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Check if the index object is a virtual one
        /// </summary>
        /// <param name="index">Index of the object on the objects list</param>
        /// <returns>True if virtual, false otherwise</returns>
        public override bool IsVirtualRow(int index)
        {
            // Virtual rows are the ones whose BACnet object has IsVirtual set; the generated
            // controller signals are created with it.
            if (this.mInternal.BacObjects[index].IsVirtual)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Check if the index object is a general one
        /// </summary>
        /// <param name="index">Index of the object on the objects list</param>
        /// <returns>True if general, false otherwise</returns>
        public override bool IsGeneralRow(int index)
        {
            // General rows are the ones whose BACnet object has IsGeneral set; the nine
            // controller-wide signals are created with it.
            if (this.mInternal.BacObjects[index].IsGeneral)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the background associated to the type of the object. Not used if generating bg color from template
        /// </summary>
        /// <param name="objectIndex">Index of the value in the objects list</param>
        public override Color GetRowBackColor(int objectIndex)
        {
            // General rows take precedence over virtual rows. All other rows alternate colour by
            // group.
            if (this.IsGeneralRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_GENERAL;
            }
            else if (this.IsVirtualRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_VIRTUAL;
            }
            else
            {
                return this.GetColorTemplate(this.mExternal.MeObjects[objectIndex].GroupID);
            }
        }

        private Color GetColorTemplate(int groupID)
        {
            // Even group IDs get base colour 5 without the flag and odd IDs get it with the flag.
            // In C#, -1 % 2 is -1, so a GroupID of -1 counts as odd.
            if (groupID % 2 == 0)
            {
                return JalvirixColors.GetBaseColor(5, false);
            }
            else
            {
                return JalvirixColors.GetBaseColor(5, true);
            }
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // Rows whose external device is not enabled use the disabled foreground colour,
            // whatever their BACnet Active flag says.
            if (!this.mExternal.IsEnabledDevice(this.mExternal.MeObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            else
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// Do the required checks for the project signals
        /// </summary>
        /// <param name="firstError">Id of the first error found in the signals</param>
        /// <returns>True if everything is ok, false otherwise</returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Checks run in order and stop at the first failure: at least one enabled object, the
            // BACnet parameters, the external parameters, the license, then the per-object checks.
            // error tells the caller which stage failed.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            if (!this.mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!this.mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }

            if (!this.CheckMEParams())
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.ME.Resources.error_params;
                return false;
            }

            // CheckLicense also rebuilds the Enabled lists of both protocols as a side effect.
            if (!this.CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // CheckObjects returns "0" when nothing is wrong. Success is judged by firstError
            // staying at -1, so callers must pass -1 in.
            errorMessage = this.CheckObjects(ref firstError);
            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }

            error = ErrorCheckProject.NO_ERROR;
            return true;
        }

        /// <summary>
        /// Runs three checks over Active objects only: duplicate names, duplicate ObjectIDs, then
        /// each object's own check. The first hit sets firstError to that object's ConfigID and
        /// returns the matching warning. "0" means every check passed.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            // Get enabled objects
            var BacObjects = this.mInternal.BacObjects.Where(x => x.Active).ToList();

            // Check duplicate objects names or obj ID
            var grouped = BacObjects.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
            // grouped holds every object after the first in each group with the same name, so it
            // is empty only when all active names are unique.
            if (grouped.Any())
            {
                // With AutoBacName on, a repeated name on its own is accepted. Only a repeated
                // Prefix and Name pair is reported.
                if (this.mInternal.AutoBacName)
                {
                    var groupPre = BacObjects.GroupBy(s => new { s.Prefix, s.Name }).SelectMany(grp => grp.Skip(1));
                    if (groupPre.Any())
                    {
                        firstError = groupPre.ElementAt(0).ConfigID;
                        return Resources.warning_duplicatedBacName;
                    }
                }
                else
                {
                    // Reports the second object that carries the repeated name.
                    firstError = grouped.ElementAt(0).ConfigID;
                    return Resources.warning_duplicatedBacName;
                }
            }

            // Skip(1).Take(1) keeps one object for each repeated ObjectID, the second one that
            // uses it. The first of these provides firstError.
            grouped = BacObjects.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            if (grouped.Any())
            {
                firstError = grouped.ElementAt(0).ConfigID;
                return Resources.warning_duplicatedObjectId;
            }

            // Check if enabled objects "CheckProjectObjects" returns different that "0"
            try
            {
                // Stops at the first object whose check returns anything but "0". That check
                // receives firstError by ref to mark the offending object.
                for (int i = 0; i < BacObjects.Count; i++)
                {
                    string result = this.mInternal.CheckProjectObjects(BacObjects[i], ref firstError);
                    if (result != "0")
                    {
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception in the per-object checks is logged. The method then returns a
                // generic warning and leaves firstError as it was.
                SessionLog.WriteError(ex);
                return Resources.warning_generateObjectsColl;
            }
            return "0";
        }

        public override void UpdateConversionIndexes()
        {
            this.mInternal.UpdateConversionIndexes(this.mFilters, this.mOperations);
            this.mExternal.UpdateConversionIndexes(this.mFilters, this.mOperations);
        }

        #endregion data_methods

        #region UI

        /// <summary>
        /// Override to add specific handlers in the Signals_Tab_utils object when the datagridview is populated
        /// </summary>
        /// <param name="stuControl">STU user control</param>
        /// <returns>STU with the new handlers/behavior added</returns>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            //Disable the autogenerate feature
            stuControl.b_autoEnumBacInstance.Visible = false;

            //Add event handler to control auto bacnet name
            stuControl.AutoBacNameEnabledChanged += this.UpdateAutoBacName;

            // The checkbox starts from the stored setting. UseDefaultName follows AutoBacName here
            // and in UpdateAutoBacName.
            stuControl.cb_autoBacName.Checked = this.mInternal.AutoBacName;
            this.mInternal.UseDefaultName = this.mInternal.AutoBacName;

            return stuControl;
        }

        /// <summary>
        /// Actions to be done after a BACnet object is modified
        /// </summary>
        /// <param name="changeMessage">Message to be shown to the user when a change has happened</param>
        /// <returns>True if a change needs to be shown to the user, false otherwise</returns>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            // Trend logs are checked before schedules. If the trend-log config changes, the method
            // returns at once, and schedules are not checked in that call.
            changeMessage = "";
            if (this.mInternal.TrendLogs.Count > 0)
            {
                if (this.mInternal.UpdateTrendLogsConfig(this.mInternal.TrendLogs, this.mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_trendLogsModified;
                    return true;
                }
            }
            if (this.mInternal.Schedules.Count > 0)
            {
                if (this.mInternal.UpdateSchedulesConfig(this.mInternal.Schedules, this.mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_schedulesModified;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Update the AutoBacnet name setting to the internal BACnet protocol and regenerate all the BAC names
        /// </summary>
        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            // The sender must be the AutoBacName CheckBox. Every object's name is reset from
            // GetBACNameFromIndex. SetThisBACName receives false as its last argument when the
            // option is turned on and true when it is turned off.
            CheckBox input = (CheckBox)sender;
            this.mInternal.AutoBacName = input.Checked;
            this.mInternal.UseDefaultName = this.mInternal.AutoBacName;
            for (int i = 0; i < this.mInternal.BacObjects.Count; i++)
            {
                if (input.Checked)
                {
                    this.mInternal.SetThisBACName(i, this.GetBACNameFromIndex(this.mExternal.MeObjects[i].G50ID, this.mExternal.MeObjects[i].SignalSpecIndex, this.mExternal.MeObjects[i].GroupID, this.mExternal.MeObjects[i].UnitID, this.mExternal.MeObjects[i].IsIndoorSignal), false);
                }
                else
                {
                    //Update the config to the unsaved one
                    this.mInternal.SetThisBACName(i, this.GetBACNameFromIndex(this.mExternal.MeObjects[i].G50ID, this.mExternal.MeObjects[i].SignalSpecIndex, this.mExternal.MeObjects[i].GroupID, this.mExternal.MeObjects[i].UnitID, this.mExternal.MeObjects[i].IsIndoorSignal), true);
                }
            }

            this.UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Call to the platform specific function to modify the grid row passed as argument
        /// </summary>
        /// <param name="dataGridViewRow">Data grid view row to be modified</param>
        /// <param name="prevRow">The previous row to this one</param>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps the displayed numbers of the two rows in the first internal column and in
            // column mInternal.ColumnsCount, the first external column. Example: a moved row
            // showing 5 above a previous row showing 4 ends with 4, and the previous row ends with
            // 5.
            int num = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[this.mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = num.ToString();
            prevRow.Cells[this.mInternal.ColumnsCount].Value = num.ToString();
        }

        /// <summary>
        /// Generate string with the names of the possible values for this signal
        /// </summary>
        /// <param name="g50id">Index of the G50 in the list (Zero based) Use -1 for general signals</param>
        /// <param name="groupId">Index of the Group in the list (Zero based) Use -2 for device level signals</param>
        /// <returns>String generated</returns>
        private string GetAllowedValues(int g50id, int signalSpecIndex, int groupId, int unitSignal = -1)
        {
            //General signals
            if (groupId == -1)
            {
                // groupId -1 selects the general ALL_* table. A unit index other than -1 selects
                // the unit error-code range. Anything else uses the group table.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_ME_ALL_COMM_ERR:
                        return "0-Ok,1-Communication error";

                    case SIG_BAC_ME_ALL_RESET_ERR:
                        return "0-No Reset,1-Reset errors";

                    case SIG_BAC_ME_ALL_ON_OFF:
                        return "0-Off,1-On";

                    case SIG_BAC_ME_ALL_MODE_IC:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto, 6-Setback";

                    case SIG_BAC_ME_ALL_MODE_LOSSNAY:
                        return "1-LC_Auto, 2-HeatRecovery, 3-Bypass";

                    case SIG_BAC_ME_ALL_FANSPEED_IC:
                        return "1-Auto,2-Low,3-Mid1,4-Mid2,5-High";

                    case SIG_BAC_ME_ALL_FANSPEED_LOSSNAY:
                        return "1-Low,2-Mid1,3-Mid2,4-High";

                    case SIG_BAC_ME_ALL_VANE_POS:
                        return "1-Auto,2-Horizontal,3-Pos2,4-Pos3,5-Pos4,6-Vertical,7-Swing";

                    case SIG_BAC_ME_ALL_SETPOINT:
                        return "5..90 ºC";
                }
            }
            else if (unitSignal != -1)
            {
                //Unit specific signals
                return "0….9999 (0 = no alarm)";
            }
            else
            {
                //Group signals
                MeGroup group = this.mExternal.G50List[g50id].Groups[groupId];

                // The group is looked up in G50List before this switch. g50id and groupId must
                // therefore index existing entries even for signals whose text does not depend on
                // the group.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_ME_ONOFF_S:
                        return "0-Off,1-On";

                    case SIG_BAC_ME_ONOFF_C:
                        return "0-Off,1-On";

                    case SIG_BAC_ME_MODE_IC_S:
                        return "1-Auto,2-Heat,3-Dry,4-Fan,5-Cool,6-AutoHeat,7-AutoCool,8-Setback,9-Setbackheat,10-Setbackcool";

                    case SIG_BAC_ME_MODE_LOSS_S:
                        return "1-LC_Auto,2-Heat Recovery,3-Bypass";

                    case SIG_BAC_ME_MODE_ATH_S:
                        return "1-Hot_Water,2-Heating,3-Heating_Eco,4-Anti_Freeze,5-Cooling";

                    case SIG_BAC_ME_MODE_IC_C:
                        return "1-Auto,2-Heat,3-Dry,4-Fan,5-Cool,6-Setback";

                    case SIG_BAC_ME_MODE_LOSS_C:
                        return "1-LC_Auto,2-Heat Recovery,3-Bypass";

                    case SIG_BAC_ME_MODE_ATH_C:
                        return "1-Hot_Water,2-Heating,3-Heating_Eco,4-Anti_Freeze,5-Cooling";

                    case SIG_BAC_ME_FANSPEED_IC_S:
                    case SIG_BAC_ME_FANSPEED_IC_C:
                        // The fan-speed text depends on the group's FanSpeed: 2 gives three
                        // entries, 3 gives four, and any other value gives the five-entry list.
                        if (group.FanSpeed == 2)
                        {
                            return ("1-Auto,2-Low,3-High");
                        }
                        else if (group.FanSpeed == 3)
                        {
                            return ("1-Auto,2-Low,3-Mid1,4-High");
                        }
                        else
                        {
                            return ("1-Auto,2-Low,3-Mid2,4-Mid1,5-High");
                        }

                    case SIG_BAC_ME_FANSPEED_LOSS_S:
                    case SIG_BAC_ME_FANSPEED_LOSS_C:
                        // The LC fan-speed text uses the same rule: 2 gives two entries, 3 gives
                        // three, and any other value gives the four-entry list.
                        if (group.FanSpeed == 2)
                        {
                            return ("1-Low, 2-High");
                        }
                        else if (group.FanSpeed == 3)
                        {
                            return ("1-Low,2-Mid1,3-High");
                        }
                        else
                        {
                            return ("1-Low,2-Mid2,3-Mid1,-High");
                        }

                    case SIG_BAC_ME_VANES_IC_S:
                        return "1-Auto,2-Horizontal,3-Pos2,4-Pos3,5-Pos4,6-Vertical,7-Swing";

                    case SIG_BAC_ME_VANES_IC_C:
                        return "1-Auto,2-Horizontal,3-Pos2,4-Pos3,5-Pos4,6-Vertical,7-Swing";

                    case SIG_BAC_ME_SETPOINT_IC_S:
                        return "Cool or dry:19..30 ºC; Heat or Auto:17..28 ºC";

                    case SIG_BAC_ME_SETPOINT_ATH_S:
                        return "5..90 ºC";

                    case SIG_BAC_ME_SETPOINT_IC_C:
                        return "Cool or dry:19..30 ºC; Heat or Auto:17..28 ºC";

                    case SIG_BAC_ME_SETPOINT_ATH_C:
                        return "5..90 ºC";

                    case SIG_BAC_ME_AMB_TEMP_S:
                        return "0.0..99.9ºC";

                    case SIG_BAC_ME_OP_STATUS_S:
                        return "1-Off,2-Low,3-High";

                    case SIG_BAC_ME_OP_STATUS_C:
                        return "1-Off,2-Low,3-High";

                    case SIG_BAC_ME_OP_TIME_x100_S:
                        return "0..9999";

                    case SIG_BAC_ME_OP_TIME_d100_S:
                        return "0..99";

                    case SIG_BAC_ME_ERR_STATUS_S:
                        return "0-No error,1-Group error";

                    case SIG_BAC_ME_ERR_CODE_S:
                        return "0-No Error,X-Error(0..255)";

                    case SIG_BAC_ME_ERR_RESET_C:
                        return "0-No Reset,1-Reset";

                    case SIG_BAC_ME_MODEL_S:
                        return "1-IC,2-KIC,3-AIC,4-LC,5-FU,6-BU,7-WH,8-CEh,9-DC,10-AHC,11-RC,12-ME,13-RC,14-URC,15-GW,16-TR,17-AN,18-GR,19-SR,20-ST,21-SC,22-??,23-NONE";

                    case SIG_BAC_ME_ALLOW_ONOFF_PANEL_S:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_ONOFF_PANEL_C:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_MODE_PANEL_S:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_MODE_PANEL_C:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_SETPOINT_PANEL_S:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_SETPOINT_PANEL_C:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_FILTERRESET_PANEL_S:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_FILTERRESET_PANEL_C:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_FANSPEED_PANEL_S:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_FANSPEED_PANEL_C:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_VANES_PANEL_S:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_VANES_PANEL_C:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_TIMER_PANEL_S:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_ALLOW_TIMER_PANEL_C:
                        return "0-Allow, 1-Not allow";

                    case SIG_BAC_ME_SETBACK_CONTROL_S:
                        return "0-Disable, 1-Enable";

                    case SIG_BAC_ME_SETBACK_CONTROL_C:
                        return "0-Disable, 1-Enable";

                    case SIG_BAC_ME_MIN_COOL_SETPOPINT_S:
                        return "4.5..35ºC";

                    case SIG_BAC_ME_MIN_COOL_SETPOPINT_C:
                        return "4.5..35ºC";

                    case SIG_BAC_ME_MAX_COOL_SETPOPINT_S:
                        return "4.5..35ºC";

                    case SIG_BAC_ME_MAX_COOL_SETPOPINT_C:
                        return "4.5..35ºC";

                    case SIG_BAC_ME_MIN_HEAT_SETPOPINT_S:
                        return "4.5..35ºC";

                    case SIG_BAC_ME_MIN_HEAT_SETPOPINT_C:
                        return "4.5..35ºC";

                    case SIG_BAC_ME_MAX_HEAT_SETPOPINT_S:
                        return "4.5..35ºC";

                    case SIG_BAC_ME_MAX_HEAT_SETPOPINT_C:
                        return "4.5..35ºC";

                    case SIG_BAC_ME_MIN_AUTO_SETPOPINT_S:
                        return "4.5..35ºC";

                    case SIG_BAC_ME_MIN_AUTO_SETPOPINT_C:
                        return "4.5..35ºC";

                    case SIG_BAC_ME_MAX_AUTO_SETPOPINT_S:
                        return "4.5..35ºC";

                    case SIG_BAC_ME_MAX_AUTO_SETPOPINT_C:
                        return "4.5..35ºC";

                    case SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_S:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_C:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_S:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_C:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_AUTO_HEAT_LOWER_DUAL_SETPOINT_S:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_AUTO_HEAT_LOWER_DUAL_SETPOINT_C:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_HEATING_ECO_SETPOINT_S:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_HEATING_ECO_SETPOINT_C:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_AUTOSINGLE_SETPOINT_S:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_AUTOSINGLE_SETPOINT_C:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_HOTWATER_SETPOINT_S:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_HOTWATER_SETPOINT_C:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_SETBACK_UPPER_SETPOINT_S:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_SETBACK_UPPER_SETPOINT_C:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_SETBACK_LOWER_SETPOINT_S:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_SETBACK_LOWER_SETPOINT_C:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_ANTIFREEZE_SETPOINT_S:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_ANTIFREEZE_SETPOINT_C:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_COOLING_SETPOINT_S:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_COOLING_SETPOINT_C:
                        return "4.5..90ºC";

                    case SIG_BAC_ME_ROOM_HUMIDITY_S:
                        return "0..100%";

                    case SIG_BAC_ME_BRIGHTNESS_S:
                        return "0-Dark,1-Bright";

                    case SIG_BAC_ME_OCCUPANCY_S:
                        return "0-Absence,1-Occupancy";

                    case SIG_BAC_ME_OUTDOOR_TEMP_S:
                        return "0..99.9ºC";

                    case SIG_BAC_ME_FILTER_STATUS_S:
                        return "0-Ok,1-Dirty";

                    case SIG_BAC_ME_DIRTY_FILTER_RESET_S:
                        return "0-No Reset,1-Reset";

                    case SIG_BAC_ME_CONS_YESTERDAY:
                    case SIG_BAC_ME_CONS_TODAY:
                    case SIG_BAC_ME_CONS_TOTAL:
                    case SIG_BAC_ME_CONS_YESTERDAY_HEAT:
                    case SIG_BAC_ME_CONS_TODAY_HEAT:
                    case SIG_BAC_ME_CONS_TOTAL_HEAT:
                    case SIG_BAC_ME_CONS_YESTERDAY_COOL:
                    case SIG_BAC_ME_CONS_TODAY_COOL:
                    case SIG_BAC_ME_CONS_TOTAL_COOL:
                        // Consumption signals show only the unit name, chosen from
                        // ConsumptionFunc.Units. Anything other than KWH shows Wh.
                        if (this.mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH)
                        {
                            return "kWh";
                        }
                        else
                        {
                            return "Wh";
                        }
                }
            }
            // A signal id without a case in its table returns an empty string.
            return "";
        }

        /// <summary>
        /// Check if the signals configuration must be recreated when loading a file due to signal changes
        /// </summary>
        /// <param name="projVersion">Version of the current IBM 3</param>
        /// <returns>True if REcreate needed, false otherwise</returns>
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if ((projVersion == new Version("0.0.0.0")) || (projVersion < VersioningUtils.GetSWVersion()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the row needs some post actions done and returns it
        /// </summary>
        /// <param name="tempDataRow">Row to be checked</param>
        /// <param name="indexChanged">Index of the cell that has changed</param>
        /// <returns>Datagridviewrow checked</returns>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // Row checks go to the protocol that owns the columns. The caller chooses between this
            // and CheckExternalRow.
            return this.mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Check if the row needs some post actions done and returns it
        /// </summary>
        /// <param name="tempDataRow">Row to be checked</param>
        /// <param name="indexChanged">Index of the cell that has changed</param>
        /// <returns>Datagridviewrow checked</returns>
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return this.mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Perform generic check of a given value
        /// </summary>
        /// <param name="colIndex">Column to check</param>
        /// <param name="rowIndex">Row to check</param>
        /// <param name="formattedValue">Value to check</param>
        /// <param name="errorMessage">String for the return message</param>
        /// <returns>True if the value is ok, false otherwise</returns>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";

            // Columns are routed by range. Below mInternal.ColumnsCount, the internal check gets
            // the index as it is. The next mExternal.ColumnsCount columns go to the external check
            // with the offset removed. Any later column is accepted. Example: with 10 internal
            // columns, column 12 is checked as external column 2.
            if (colIndex < this.mInternal.ColumnsCount)
            {
                return this.mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out RowValidation validationType);
            }
            else if (colIndex >= this.mInternal.ColumnsCount && colIndex < this.mInternal.ColumnsCount + this.mExternal.ColumnsCount)
            {
                return this.mExternal.CheckAllowedValue(colIndex - this.mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out RowValidation validationType);
            }
            else
            {
                return true;
            }
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With HideDisabledRows set, a row is visible only when its external device is enabled
            // and its BACnet object is Active. Otherwise every row is shown.
            if (this.HideDisabledRows)
            {
                row.Visible = this.mExternal.IsEnabledDevice(this.mExternal.MeObjects[objCfgId]) && this.mInternal.BacObjects[objCfgId].Active;
            }
            else
            {
                row.Visible = true;
            }
        }

        /// <summary>
        /// Return the UserControl of the external protocol. Used to insert the protocol UI and values
        /// </summary>
        public override Form GetExternalForm()
        {
            return this.mExternal.GetMyForm();
        }

        /// <summary>
        /// Return the UserControl of the internal protocol. Used to insert the protocol UI and values
        /// </summary>
        public override Form GetInternalForm()
        {
            return this.mInternal.GetMyForm();
        }

        #endregion UI

        #region serialization

        /// <summary>
        /// Restores the iser configuration for the signals
        /// </summary>
        /// <param name="_userBACObjects">Bacnet objects parameters</param>
        /// <param name="_userMEObjects">Conversion parameters</param>
        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<MeObject> _userMEObjects)
        {
            // Cached pair i (BACnet object i with ME object i) is matched against the freshly
            // built list by group, unit, indoor flag, signal index, signal spec index and
            // controller. A match copies the user-editable fields onto a copy of the new object.
            // Cached entries without a match are dropped, and new objects without a cached partner
            // keep their defaults.
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                int newIdx = this.mExternal.MeObjects.FindIndex(x => x.GroupID == _userMEObjects[i].GroupID && x.UnitID == _userMEObjects[i].UnitID && x.IsIndoorSignal == _userMEObjects[i].IsIndoorSignal && x.SignalIndex == _userMEObjects[i].SignalIndex && x.SignalSpecIndex == _userMEObjects[i].SignalSpecIndex && x.G50ID == _userMEObjects[i].G50ID);
                if (newIdx != -1)
                {
                    // BacInstance is not copied here. In CUSTOM mode, the instance was already
                    // taken from AddressesStorer when CreateMEBACnetObject built the object.
                    BACNetSrvObject newObj = new BACNetSrvObject(this.mInternal.BacObjects[newIdx]);
                    newObj.Active = _userBACObjects[i].Active;
                    newObj.Name = _userBACObjects[i].Name;
                    newObj.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
                    newObj.Cov = _userBACObjects[i].Cov;
                    newObj.NcConfig = _userBACObjects[i].NcConfig;
                    this.mInternal.BacObjects[newIdx] = newObj;
                }
            }
        }

        /// <summary>
        /// Replaces the actual objects by a list of excel rows in the internal and external protocols
        /// </summary>
        /// <param name="excelRows">Rows imported from excel</param>
        /// <param name="firstError">return the ConfigID of the error, -1 otherwise</param>
        /// <returns>True if success, false otherwise</returns>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // Reads both halves of each Excel row into detached objects, with the external cells
            // starting at mInternal.ColumnsCount. Settings are then copied onto matching existing
            // objects. Rows that match no current signal are ignored, and no objects are added or
            // removed.
            firstError = -1;
            try
            {
                List<BACNetSrvObject> _userBACObjects = new List<BACNetSrvObject>();
                List<MeObject> _userMEObjects = new List<MeObject>();

                for (int i = 0; i < excelRows.Count; i++)
                {
                    _userBACObjects.Add(this.mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, this.mInternal.BacObjects.Count, false, false, true));
                    _userMEObjects.Add(this.mExternal.ExtractObjectInfoFromRow(excelRows[i], this.mInternal.ColumnsCount, this.mExternal.MeObjects.Count, false));
                }

                this.RestoreUserConfig(_userBACObjects, _userMEObjects);

                //The changes in enablingStg are reflected in the list but not shown in the UI
                //Simulate updating the grid so the user can see it
                this.UpdateSignalsGridView(string.Empty, new EventArgs());
            }
            catch (Exception ex)
            {
                // Any exception, including a malformed row, returns false while firstError is
                // still -1.
                SessionLog.WriteError("ReplaceObjectsFromExcel", ex);
                return false;
            }

            // The grid refresh inside the try runs only after every row has been restored.
            return true;
        }

        /// <summary>
        /// Full rebuild: the conversion lists are reset, both object lists are cached and emptied,
        /// signals are regenerated from G50List, and the cached user settings are copied back.
        /// Unlike InitializeAndRestore, no grid refresh is raised here.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            // Clears and refills mOperations, mFilters and mRemappings before any object is
            // created.
            InitializeConversions();
            // ToList makes a new list holding the same object references, so clearing the
            // originals leaves the cached objects available to RestoreUserConfig.
            List<BACNetSrvObject> _userBACObjects = this.mInternal.BacObjects.ToList();
            List<MeObject> _userMEObjects = this.mExternal.MeObjects.ToList();
            this.mInternal.BacObjects.Clear();
            this.mExternal.MeObjects.Clear();
            // With both lists empty, each enabled controller's block starts at the current count,
            // so the rebuild assigns ConfigIDs from 0 upward.
            this.InitializeControllers();
            this.RestoreUserConfig(_userBACObjects, _userMEObjects);
        }

        /// <summary>
        /// Same rebuild as RecreateSignals, but without resetting the conversion lists, and
        /// followed by a full grid refresh. UpdateConsumptionFunction calls it when the consumption
        /// settings change the signals each group gets.
        /// </summary>
        private void InitializeAndRestore()
        {
            //Cache user data
            List<BACNetSrvObject> _userBACObjects = this.mInternal.BacObjects.ToList();
            List<MeObject> _userMEObjects = this.mExternal.MeObjects.ToList();

            //Remove automatic user config
            this.mInternal.BacObjects.Clear();
            this.mExternal.MeObjects.Clear();

            //Reinitialize signals
            this.InitializeControllers();

            //Restore user config
            this.RestoreUserConfig(_userBACObjects, _userMEObjects);

            //The changes in enablingStg are reflected in the list but not shown in the UI
            //Simulate updating the grid so the user can see it
            this.UpdateSignalsGridView(string.Empty, new EventArgs());
        }

        #endregion serialization

        #region protocol_forms

        /// <summary>
        /// Returns the form corresponding to the internal protocol from its own corresponding protocol
        /// </summary>
        /// <returns>Loaded form</returns>
        public override Form LoadInternalForm()
        {
            // Wires the internal form's events to handlers that delegate to mInternal. The form is
            // then embedded as a docked, scrolling child instead of a top-level window.
            var internalMe = (frmInternalBacnet)this.GetInternalForm();

            //1.- Hook the internal protocol events in this project
            internalMe.UpdateInfo += UpdateInfoInternal;
            internalMe.ManageMultistateValues += ManageMultistateValues;
            internalMe.ManageBinaryValues += ManageBinaryValues;
            internalMe.ManageNotificationClass += ManageNotificationClass;
            internalMe.ManageCalendars += ManageCalendars;
            internalMe.ManageSchedulers += ManageSchedulers;
            internalMe.ManageTrendLogs += ManageTrendLogs;
            internalMe.ManageBacDescription += ManageBacDescription;
            internalMe.ShowObjectsInfo += ShowObjectsInfo;
            internalMe.InstanceModeChanged += InstanceModeChanged;

            //2.- Load the properties from the internal protocol model
            internalMe.SetInstanceModeEnabled(true);
            // Instance-mode selection is enabled. The BACnet description option is disabled here,
            // and the state manager is turned off a few steps below.
            internalMe.SetBacNetDescription(false);

            internalMe.TopLevel = false;
            internalMe.AutoScroll = true;
            internalMe.Dock = DockStyle.Fill;

            internalMe.EnabledStateManager = false;

            return internalMe;
        }

        /// <summary>
        /// Returns the form corresponding to the external protocol from its own corresponding protocol
        /// </summary>
        /// <returns>Loaded form</returns>
        public override Form LoadExternalForm()
        {
            var externalME = (frmExternalMe)this.GetExternalForm();
            // External form events cover controller and group edits, consumption changes and grid
            // stop requests. Each is handled below by rebuilding signals or marking the project
            // unsaved.
            externalME.UpdateInfo += UpdateInfoExternal;
            externalME.ModifyControllerNoUpdate += ModifyControllerNoUpdate;
            externalME.EnableGroup += EnableGroup;
            externalME.ModifyGroupUpdate += ModifyGroupType;
            externalME.ModifyController += ModifyController;
            externalME.StopUpdate += StopUpdate;
            externalME.UpdateConsumptionFunction += UpdateConsumptionFunction;

            // Enables the URC option, the error-signal option and consumption settings on the
            // external form, and tells it that the internal side is BACnet.
            externalME.SetURCVisible(true);
            externalME.SetAddErrorSignalsEnabled(true);
            externalME.SetInternalProtocol(Internal_Protocol.BACNET);
            externalME.SetConsumptionEnabled(true);

            externalME.TopLevel = false;
            externalME.AutoScroll = true;
            externalME.Dock = DockStyle.Fill;

            return externalME;
        }

        /// <summary>
        /// Checks the ME parameters like IP and port
        /// </summary>
        /// <returns>True if ok, false otherwise</returns>
        private bool CheckMEParams()
        {
            // No external parameter is checked. This stage always passes.
            return true;
        }

        /// <summary>
        /// Checks is the modgate is able to manage the list of signals specified in both sides
        /// </summary>
        /// <param name="errorMessage">String for the return message</param>
        /// <returns>True if valid, false otherwise</returns>
        public bool CheckLicense(out string errorMessage)
        {
            //Do the verification of the objects
            this.mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            // Builds temporary Enabled lists for the license check. An object counts only when it
            // is Active and its external device is enabled. ExternalID is the running count, so it
            // equals the partner's position in EnabledMEObjects.
            this.mExternal.EnabledMEObjects = new List<MeObject>();
            for (int i = 0; i < this.mInternal.BacObjects.Count; i++)
            {
                if (this.mInternal.BacObjects[i].Active && this.mExternal.IsEnabledDevice(this.mExternal.MeObjects[i]))
                {
                    this.mInternal.EnabledBacObjects.Add(new BACNetSrvObject(this.mInternal.BacObjects[i])
                    {
                        ExternalID = this.mInternal.EnabledBacObjects.Count
                    });
                    this.mExternal.EnabledMEObjects.Add(this.mExternal.MeObjects[i]);
                }
            }

            // The internal check runs first. If it fails, the external check is skipped, and the
            // internal message is returned.
            if (!this.mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!this.mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            // Both temporary lists are emptied before returning true.
            this.mInternal.EnabledBacObjects.Clear();
            this.mExternal.EnabledMEObjects.Clear();

            errorMessage = "";
            return true;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            var internalMe = (Form)_form;
            this.mInternal.LoadFormOptions(internalMe);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            var externalMe = (frmExternalMe)_form;
            // Passes the communication object saved by InitializeExternalComms. Until that method
            // runs, the field is still null.
            this.mExternal.LoadFormOptions(externalMe, this._mComm);
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            var externalMe = (frmExternalMe)frmExternal;
            // The object is kept so LoadExternalConfigOptions can give the same one to mExternal.
            this._mComm = commObject;
            externalMe.InitializeComms(this._mComm);
            // The form receives the controller and group limits last set by UpdateProjectLicense.
            externalMe.InitializeLicense(this.mExternal.MaxControllers, this.mExternal.MaxGroups);
        }

        /// <summary>
        /// Show the diagnostic tooltip for the internal object
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // Works on a copy of the ME object and returns the allowed-value text used for the
            // BACnet side.
            MeObject obj = new MeObject(this.mExternal.MeObjects[objIndex]);
            return this.GetAllowedValues(obj.G50ID, obj.SignalSpecIndex, obj.GroupID, obj.UnitID);
        }

        /// <summary>
        /// Show the diagnostic tooltip for the external object
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            //get final value:
            MeObject obj = new MeObject(this.mExternal.MeObjects[objIndex]);
            MEGroupType type;
            // General signals have GroupID -1 and are looked up as IC. All other signals use their
            // group's Type from G50List at index G50ID.
            if (obj.GroupID != -1)
            {
                type = this.mExternal.G50List[obj.G50ID].Groups[obj.GroupID].Type;
            }
            else
            {
                type = MEGroupType.IC;
            }

            return JalvirixMe.GetSignalAllowedValues(obj.SignalIndex, type, 4, -1);
        }

        /// <summary>
        /// Takes the string as argument and updates the internal and external protocol from the value present
        /// </summary>
        /// <param name="line">Incoming mesage with the update value</param>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            // Each of the two tests removes one trailing CR or LF, so a two-character ending such
            // as "\r\n" or "\n\r" is fully stripped. A line starting with "0" then goes to the
            // internal parser and any other line to the external one.
            try
            {
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    // Special case: caused by file capture windows case \r
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    // Special case: caused by file capture linux case \n\r
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.StartsWith("0"))
                {
                    this.mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    this.mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to ParseChangeOfValue", ex);
                // On any exception, id and value are set to -1 so the caller can tell that nothing
                // was parsed.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Create Update value line for object
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            try
            {
                string line;
                // Column index 2 builds an internal update line; any other index builds an
                // external one. An exception returns an empty string.
                if (columnIndex == 2)
                {
                    line = this.mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    line = this.mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Return Ask single register command for internal/external protocol
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;
                // Same routing as CreateUpdateValueLine: column 2 is internal, everything else
                // external, and an exception returns an empty string.
                if (columnIndex == 2)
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
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Returns the internal ask line followed by the external one. If either call
                // throws, both entries are empty strings.
                return new string[] { this.mInternal.CreateInternalAskValueLine(objConfigID), this.mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                string[] finalLines = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return finalLines;
            }
        }

        /// <summary>
        /// Gets the string format of the external/internal protocols
        /// </summary>
        public override string GetExternalPrefix()
        {
            return this.mExternal.GetPrefix();
        }

        /// <summary>
        /// Checks if the index external/internal object is writeable
        /// </summary>
        /// <param name="index">Objects index in its list</param>
        /// <returns>True if writeable, false otherwise</returns>
        public override bool CheckWriteEnabledExternal(int index)
        {
            return this.mExternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return this.mInternal.GetWriteEnabled(index);
        }

        //Event handlers
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // mInternal sets the two ref flags to say whether the project must be marked unsaved
            // and whether the grid must be reloaded. Both start false.
            bool sendNeedSaveEvent = false;
            bool sendReloadGridViewEvent = false;
            this.mInternal.UpdateInfoInternal(sender, e, ref sendNeedSaveEvent, ref sendReloadGridViewEvent);

            if (sendNeedSaveEvent)
            {
                this.UpdateNeedSave(sender, e);
            }
            if (sendReloadGridViewEvent)
            {
                this.UpdateSignalsGridView(string.Empty, e);
            }
        }

        /// <summary>
        /// These handlers call the matching mInternal method. Sender and event arguments are not
        /// used.
        /// </summary>
        private void ManageMultistateValues(object sender, EventArgs e)
        {
            this.mInternal.ManageMultistateValues();
        }

        private void ManageBinaryValues(object sender, EventArgs e)
        {
            this.mInternal.ManageBinaryValues();
        }

        private void ManageNotificationClass(object sender, EventArgs e)
        {
            this.mInternal.ManageNotificationClass();
        }

        private void ManageCalendars(object sender, EventArgs e)
        {
            this.mInternal.ManageCalendars();
        }

        private void ManageSchedulers(object sender, EventArgs e)
        {
            this.mInternal.ManageSchedules();
        }

        private void ManageTrendLogs(object sender, EventArgs e)
        {
            this.mInternal.ManageTrendLogs();
        }

        private void ManageBacDescription(object sender, EventArgs e)
        {
            this.mInternal.ManageBacDescription();
        }

        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            // Modal dialog centred on its parent, disposed when it closes.
            using (var objInfo = new frmObjectsInfo(this.mInternal))
            {
                objInfo.StartPosition = FormStartPosition.CenterParent;
                objInfo.ShowDialog();
            }
        }

        private void InstanceModeChanged(object sender, EventArgs e)
        {
            // The sender is the new BacInstanceMode value itself, unboxed here.
            this.mInternal.InstanceMode = (BacInstanceMode)sender;

            this.UpdateSignalsWithReadMode();

            this.UpdateNeedSave(sender, e);
        }

        private void UpdateSignalsWithReadMode()
        {
            // FIXED discards every stored user address and recomputes all instances. CUSTOM leaves
            // the current instances as they are. The grid is refreshed in both cases.
            switch (this.mInternal.InstanceMode)
            {
                case BacInstanceMode.FIXED:
                    //Clear address storer to ignore user addressess
                    this.AddressesStorer = new StoredHvacAddresses();

                    // InstanceMode is already FIXED at this point, so GetBACInstanceFromMe skips
                    // the store and uses its formula for every object.
                    this.ChangeObjectAddresses();
                    break;

                case BacInstanceMode.CUSTOM:
                    //Do nothing
                    break;
            }

            //Simulate updating the grid so the user can see it
            this.UpdateSignals(null, new EventArgs());
        }

        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < this.mInternal.BacObjects.Count; i++)
            {
                // Each object is replaced by a copy carrying the recomputed instance. A cell
                // update is then sent for its BACnet ID column, using the object's ConfigID as the
                // row index.
                BACNetSrvObject newObj = new BACNetSrvObject(this.mInternal.BacObjects[i]);
                newObj.BacInstance = this.GetBACInstanceFromMe(this.mExternal.MeObjects[i].G50ID, this.mExternal.MeObjects[i].SignalSpecIndex, this.mExternal.MeObjects[i].GroupID, this.mExternal.MeObjects[i].UnitID, this.mExternal.MeObjects[i].IsIndoorSignal);
                this.mInternal.BacObjects[i] = newObj;
                this.UpdateThisSignalGridView(new CellModificationModel()
                {
                    ColIndex = this.mInternal.COL_BACID,
                    NewValue = newObj.BacInstance.ToString(),
                    ObjIndex = -1,
                    RowIndex = newObj.ConfigID
                }, new EventArgs());
            }
        }

        private void UpdateInfoExternal(object sender, EventArgs e)
        {
            bool sendNeedSaveEvent = false;
            // Only the save flag comes back from the external side. The grid is not reloaded here.
            this.mExternal.UpdateInfoExternal(sender, e, ref sendNeedSaveEvent);

            if (sendNeedSaveEvent)
            {
                this.UpdateNeedSave(sender, e);
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            this.StopUpdateSignalsGridView(string.Empty, e);
        }

        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            // The sender is the new consumption settings. A change in Enabled, SignalMode or Units
            // triggers a rebuild, because those decide how many consumption signals each group
            // gets and which units and conversion they use. Other edits are only saved.
            var newConsFunction = (Common_classes.Models.Consumption.ConsumptionFunction)sender;
            bool allSignalsOk = this.mExternal.ConsumptionFunc.Enabled == newConsFunction.Enabled &&
                                this.mExternal.ConsumptionFunc.SignalMode == newConsFunction.SignalMode &&
                                this.mExternal.ConsumptionFunc.Units == newConsFunction.Units;
            // The new settings are stored before the rebuild, because GetSignalsToAdd and
            // CreateSignalsWithParams read mExternal.ConsumptionFunc.
            this.mExternal.ConsumptionFunc = new Common_classes.Models.Consumption.ConsumptionFunction(newConsFunction);
            if (!allSignalsOk)
            {
                InitializeAndRestore();
            }

            this.UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Adds or removes one group's signals after the form toggles it. Args hold the controller
        /// index, the group index and whether to refresh the grid. The sender is the updated
        /// controller, copied into G50List before anything reads it.
        /// </summary>
        private void EnableGroup(object sender, EventArgs e)
        {
            //Lock because events could generate conflicts
            this.enableGroupsMutex.WaitOne();

            var myE = (MyEventArgs)e;
            int g50Index = (int)myE.Args[0];
            int groupIndex = (int)myE.Args[1];
            bool updateDataGrid = (bool)myE.Args[2];
            MeController g50 = new MeController((MeController)sender);
            this.mExternal.G50List[g50Index] = g50;

            // Enabling adds the controller's nine general signals first if it has none, then
            // inserts the group block after the blocks of lower groups. The hundred unit error
            // signals are added only when AddErrorSignals is set and the controller has no unit
            // signals yet.
            if (this.mExternal.G50List[g50Index].Groups[groupIndex].Enabled)
            {
                // Controller 0 inserts its general signals at ConfigID 0. Any other controller
                // appends them at the end of the list. CreateControllerSignals does nothing when
                // the controller already has signals.
                int configIDOffset = (g50Index == 0) ? 0 : this.mExternal.MeObjects.Count;
                this.CreateControllerSignals(g50, configIDOffset);
                // groupIndex + 1 because CreateGroupSignals reserves 0 for the general-signal
                // slot.
                this.CreateGroupSignals(g50, g50Index, groupIndex+1);
                //If its the first group enabled creates errors
                if (g50.AddErrorSignals && this.mExternal.MeObjects.Where(x => x.G50ID == g50.Index && x.UnitID != -1).ToList().Count == 0)
                {
                    this.CreateErrorSignals(g50, g50Index);
                }
            }
            else
            {
                // Disabling removes the group's objects first. The controller's remaining objects
                // are then removed too if none of its groups is still enabled.
                this.DeleteGroupSignals(g50, groupIndex+1);
                this.DeleteControllerSignals(g50);
            }

            // The mutex is released before the UI events are raised, so save and grid handlers run
            // outside the lock.
            this.enableGroupsMutex.ReleaseMutex();

            if (updateDataGrid)
            {
                //The changes in enablingStg are reflected in the list but not shown in the UI
                //Simulate updating the grid so the user can see it
                this.UpdateNeedSave(string.Empty, e);
                this.UpdateSignalsGridView(string.Empty, e);
            }
        }

        private void SaveMetersConfig(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Calculates the id of the first idConfig to be inserted
        /// </summary>
        /// <param name="selectedController">G50Index</param>
        /// <param name="selectedGroup">Group index</param>
        private int CalculteIdToInsert(int selectedController, int selectedGroup)
        {
            // Returns one past the highest ConfigID among this controller's non-unit signals whose
            // GroupID is lower, so a group's block follows the blocks of lower groups. Example:
            // general signals at 0 to 8 and a 41-object group 0 at 9 to 49 give 50 for group 1.
            // General signals have GroupID -1, so a candidate exists once they are created; with
            // no candidate, First() throws.
            return this.mExternal.MeObjects.Where(x => x.G50ID == selectedController && x.GroupID < selectedGroup && x.UnitID == -1).ToList().OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Event triggered from the Me protocol after selecting the Model & Type for a controller
        /// This method updates the external protocol with the g50List modified
        /// </summary>
        /// <param name="sender">MeController object with the new information for G50</param>
        private void ModifyControllerNoUpdate(object sender, EventArgs e)
        {
            //We can not modify the configuration because the controller is not discovered yet
            //Modify the config after discovering it

            var myE = (MyEventArgs)e;
            // Only the stored controller description changes. No signals are deleted or created.
            MeController g50 = new MeController((MeController)sender);

            int g50Index = (int)myE.Args[0];
            this.mExternal.G50List[g50Index] = g50;

            this.UpdateNeedSave(string.Empty, e); //Update project title
        }

        /// <summary>
        /// Event triggered from the Me protocol after selecting the major change in the type for a group in G50
        /// </summary>
        /// <param name="sender">MeGroup object with the new information for group</param>
        private void ModifyGroupType(object sender, EventArgs e)
        {
            var myE = (MyEventArgs)e;
            // The sender is the changed group, copied. Args[0] is the controller index and Args[1]
            // the group index.
            MeGroup group = new MeGroup((MeGroup)sender);
            int selectedController = (int)myE.Args[0];
            int selectedGroup = (int)myE.Args[1];
            // A local copy of the UpdateNeedSave delegate is used for the call at the end.
            EventHandler UpdateNeedSave = this.UpdateNeedSave;
            this.mExternal.G50List[selectedController].Groups[selectedGroup] = group;

            //Call deleteSignal for each signal in the G50 and group modified
            if (this.mExternal.G50List[selectedController].Groups[selectedGroup].Enabled)
            {
                // For an enabled group, every object with this controller and group is deleted,
                // highest ConfigID first, and the block is created again for the new settings. A
                // disabled group only has its description replaced.
                var listMeObjects = this.mExternal.MeObjects.Where((x) => x.G50ID == selectedController && x.GroupID == selectedGroup).ToList();
                foreach (var meObject in listMeObjects.OrderByDescending(x => x.ConfigID).ToList())
                {
                    this.DeleteObject(meObject.ConfigID);
                }
                //Create new objects with the new configuration
                this.CreateGroupSignals(this.mExternal.G50List[selectedController], selectedController, selectedGroup + 1);

                //The changes in enablingStg are reflected in the list but not shown in the UI
                //Simulate updating the grid so the user can see it
                this.UpdateSignalsGridView(string.Empty, e);
            }
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Event triggered from the Me protocol after selecting the Model & Type for a controller
        /// This method updates the external protocol with the g50List modified
        /// </summary>
        /// <param name="sender">MeController object with the new information for G50</param>
        private void ModifyController(object sender, EventArgs e)
        {
            var myE = (MyEventArgs)e;
            // The sender is the changed controller, copied. Args[0] is its index in G50List.
            MeController g50 = new MeController((MeController)sender);
            int selectedController = (int)myE.Args[0];
            EventHandler UpdateNeedSave = this.UpdateNeedSave;

            //Update the values with the corresponding activated groups
            this.mExternal.G50List[selectedController] = g50;

            //No enabled group in g50 and therefor no signal deleted
            bool g50Enabled = false;
            // The controller counts as enabled when any of its groups is enabled.
            foreach (var group in g50.Groups)
            {
                if (group.Enabled)
                {
                    g50Enabled = true;
                }
            }
            // With no enabled group, only the save flag is raised. The controller's existing
            // objects are left untouched.
            if (!g50Enabled)
            {
                UpdateNeedSave(string.Empty, e);
                return;
            }

            //DeleteAllG50Signals
            var listMeObjects = this.mExternal.MeObjects.Where((x) => x.G50ID == selectedController).ToList();
            // Deletes every object of this controller, highest ConfigID first, so each RemoveAt
            // leaves the lower indices still to be deleted in place.
            foreach (var meObject in listMeObjects.OrderByDescending(x => x.ConfigID).ToList())
            {
                this.DeleteObject(meObject.ConfigID);
            }

            //CreateAllG50Signals
            int configIDOffset = (selectedController == 0) ? 0 : this.mExternal.MeObjects.Count;
            // Controller 0 goes at ConfigID 0 and others at the end of the list, as in
            // EnableGroup. The general signals are always created here because the controller has
            // no objects left.
            this.CreateControllerSignals(g50, configIDOffset);
            for (int j = 0; j < this.mExternal.G50List[selectedController].Groups.Count; j++)
            {
                if (this.mExternal.G50List[selectedController].Groups[j].Enabled)
                {
                    // Groups are created in ascending order, so each block's insert point is one
                    // past the previous group's last ConfigID.
                    this.CreateGroupSignals(this.mExternal.G50List[selectedController], selectedController, j+1);
                }
            }
            // Error signals depend only on AddErrorSignals here, since every earlier unit signal
            // of this controller was deleted above.
            if (g50.AddErrorSignals)
            {
                this.CreateErrorSignals(g50, selectedController);
            }

            //The changes in enablingStg are reflected in the list but not shown in the UI
            //Simulate updating the grid so the user can see it
            this.UpdateSignalsGridView(string.Empty, e);
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Create all signals for all g50 objects enabled in the SavedG50List
        /// </summary>
        private void InitializeControllers()
        {
            // Regenerates signals for each controller that has at least one enabled group, in
            // G50List order. A controller without an enabled group gets no signals. An enabled
            // controller's existing objects are deleted first.
            for (int i = 0; i < this.mExternal.G50List.Count; i++)
            {
                //Check if the controller is enabled
                bool g50Enabled = false;
                foreach (var group in this.mExternal.G50List[i].Groups)
                {
                    if (group.Enabled)
                    {
                        g50Enabled = true;
                    }
                }
                if (g50Enabled)
                {
                    foreach (var meObject in this.mExternal.MeObjects.Where((x) => x.G50ID == i).ToList().OrderByDescending(x => x.ConfigID).ToList())
                    {
                        this.DeleteObject(meObject.ConfigID);
                    }
                    // Controller 0 starts at 0. A later controller starts at the current count,
                    // after every earlier controller's signals.
                    int configIDOffset = (i == 0) ? 0 : this.mExternal.MeObjects.Count;
                    this.CreateControllerSignals(this.mExternal.G50List[i], configIDOffset);
                    for (int j = 0; j < this.mExternal.G50List[i].Groups.Count; j++)
                    {
                        if (this.mExternal.G50List[i].Groups[j].Enabled)
                        {
                            this.CreateGroupSignals(this.mExternal.G50List[i], i, j + 1);
                        }
                    }
                    if (this.mExternal.G50List[i].AddErrorSignals)
                    {
                        this.CreateErrorSignals(this.mExternal.G50List[i], i);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the existence of any enabled group in the G50
        /// If some controller is enabled, nothing is done, otherwise it deletea the controller signals
        /// </summary>
        /// <param name="g50">G50 to delete</param>
        private void DeleteControllerSignals(MeController g50)
        {
            // The flag here is true when no group is enabled. Only then are the controller's
            // remaining signals removed.
            bool g50Enabled = true;
            foreach (var group in g50.Groups)
            {
                if (group.Enabled)
                {
                    g50Enabled = false;
                }
            }

            if (g50Enabled) { this.DeleteThisControllerSignals(g50); }
        }

        /// <summary>
        /// Creates the general signals of the controller if it has no signals created yet
        /// </summary>
        /// <param name="g50">Controller whose signals are created</param>
        /// <param name="configIDOffset">Config identifier of the first signal to insert</param>
        public void CreateControllerSignals(MeController g50, int configIDOffset)
        {
            //Update Status if is the first group created
            if (this.mExternal.MeObjects.Where(x => x.G50ID == g50.Index).ToList().Count == 0)
            {
                // Nine matches the nine objects CreateThisControllerSignals creates on each side.
                // The shift and the creation must use the same count.
                int totalToAdd = 9;
                // Both sides receive the same call with the slot before the insert point and the
                // count. The new objects then take ConfigIDs configIDOffset to configIDOffset + 8.
                this.mInternal.IncrementIdxConfig(configIDOffset - 1, totalToAdd);
                this.mExternal.IncrementIdxConfig(configIDOffset - 1, totalToAdd);

                this.CreateThisControllerSignals(g50.Index, configIDOffset);

                // Both lists are re-sorted by ConfigID, so list position and ConfigID agree again
                // after the insert.
                this.mInternal.BacObjects = this.mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                this.mExternal.MeObjects = this.mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Creates the controller signals one we know there is one enabled group
        /// </summary>
        private void CreateThisControllerSignals(int g50Index, int configID = -1)
        {
            int configOffset;
            // configID -1 means append: the first new ConfigID is the current BACnet object count.
            if (configID == -1)
            {
                //Add internal bacnet objects
                configOffset = this.mInternal.BacObjects.Count;
            }
            else
            {
                // The nine BACnet objects take consecutive ConfigIDs and are created virtual and
                // general. The multistate outputs pass 0 to 4 in their last argument, the IDs of
                // the first five remappings in InitializeConversions. The setpoint output passes
                // the value of SIG_BAC_ME_HEATING_ECO_SETPOINT_C, 62, as units.
                configOffset = configID;
            }

            //ID0-GENERAL. Comm. Error. BI
            this.CreateMEBACnetObject(g50Index, -1, SIG_BAC_ME_ALL_COMM_ERR, configOffset++, BacnetType.BI, true, -1, -1, true, true);

            //ID1-GENERAL. Reset Error. BO
            this.CreateMEBACnetObject(g50Index, -1, SIG_BAC_ME_ALL_RESET_ERR, configOffset++, BacnetType.BO, true, -1, -1, true, true);

            //ID2-GENERAL. On_Off. BO
            this.CreateMEBACnetObject(g50Index, -1, SIG_BAC_ME_ALL_ON_OFF, configOffset++, BacnetType.BO, true, -1, -1, true, true);

            //ID3-GENERAL. Mode IC. MO
            this.CreateMEBACnetObject(g50Index, -1, SIG_BAC_ME_ALL_MODE_IC, configOffset++, BacnetType.MO, true, -1, -1, true, true, 0);

            //ID4-GENERAL. Mode Lossnay. MO
            this.CreateMEBACnetObject(g50Index, -1, SIG_BAC_ME_ALL_MODE_LOSSNAY, configOffset++, BacnetType.MO, true, -1, -1, true, true, 1);

            //ID5-GENERAL. Fan_speed IC. MO
            this.CreateMEBACnetObject(g50Index, -1, SIG_BAC_ME_ALL_FANSPEED_IC, configOffset++, BacnetType.MO, true, -1, -1, true, true, 2);

            //ID6-GENERAL. Fan_speed Lossnay. MO
            this.CreateMEBACnetObject(g50Index, -1, SIG_BAC_ME_ALL_FANSPEED_LOSSNAY, configOffset++, BacnetType.MO, true, -1, -1, true, true, 3);

            //ID7-GENERAL. Vane Pos. MO
            this.CreateMEBACnetObject(g50Index, -1, SIG_BAC_ME_ALL_VANE_POS, configOffset++, BacnetType.MO, true, -1, -1, true, true, 4);

            //ID8-GENERAL. IC Setpoint. AO
            this.CreateMEBACnetObject(g50Index, -1, SIG_BAC_ME_ALL_SETPOINT, configOffset, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, true, true);

            //Add Jalvirix signals
            //Create external objects
            if (configID == -1)
            {
                // The external half starts again at the same ConfigID, so external object k pairs
                // with BACnet object k. In each call, the first argument is evaluated before
                // configOffset++ runs, so both ConfigID arguments get the same value. The last
                // call has no increment because nothing follows it.
                configOffset = this.mExternal.MeObjects.Count;
            }
            else
            {
                configOffset = configID;
            }

            // ON/OFF_S
            this.mExternal.CreateMEObject(configOffset, configOffset++, -1, g50Index, true, true, false, 9, SIG_BAC_ME_ALL_COMM_ERR);

            // ON/OFF_C
            this.mExternal.CreateMEObject(configOffset, configOffset++, -1, g50Index, true, true, false, 11, SIG_BAC_ME_ALL_RESET_ERR);

            // Mode_IC_S
            this.mExternal.CreateMEObject(configOffset, configOffset++, -1, g50Index, true, true, false, 0, SIG_BAC_ME_ALL_ON_OFF);

            // Mode_Loss_S
            this.mExternal.CreateMEObject(configOffset, configOffset++, -1, g50Index, true, true, false, 41, SIG_BAC_ME_ALL_MODE_IC);

            // Mode_ATH_S
            this.mExternal.CreateMEObject(configOffset, configOffset++, -1, g50Index, true, true, false, 42, SIG_BAC_ME_ALL_MODE_LOSSNAY);

            // Mode_IC_C
            this.mExternal.CreateMEObject(configOffset, configOffset++, -1, g50Index, true, true, false, 44, SIG_BAC_ME_ALL_FANSPEED_IC);

            // Mode_Loss_C
            this.mExternal.CreateMEObject(configOffset, configOffset++, -1, g50Index, true, true, false, 45, SIG_BAC_ME_ALL_FANSPEED_LOSSNAY);

            // Mode_Ath_C
            this.mExternal.CreateMEObject(configOffset, configOffset++, -1, g50Index, true, true, false, 3, SIG_BAC_ME_ALL_VANE_POS);

            // FanSpeed_IC_S
            this.mExternal.CreateMEObject(configOffset, configOffset, -1, g50Index, true, true, false, 4, SIG_BAC_ME_ALL_SETPOINT);
        }

        /// <summary>
        /// Deletes the signals from a G50 controller
        /// </summary>
        private void DeleteThisControllerSignals(MeController g50)
        {
            // Deletes the controller's objects from the highest ConfigID down, so earlier removals
            // do not move later targets.
            foreach (var meObject in this.mExternal.MeObjects.Where(x => x.G50ID == g50.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                this.DeleteObject(meObject.ConfigID);
            }
        }

        /// <summary>
        /// If the currently active group type is IC, FU or LC the method create the signals related to that group
        /// </summary>
        /// <param name="g50">G50 where is the selected group</param>
        /// <param name="selectedController">G50 index to extract the right sgin,gs values</param>
        /// <param name="enabledIndex">enabledIndex = groupId+1. Zero indicates general signals</param>
        public void CreateGroupSignals(MeController g50, int selectedController, int enabledIndex)
        {
            //-1 in enabledIndex groupID==0 is controller signals
            if (enabledIndex != 0)
            {
                // enabledIndex is the group index plus one. 0 is reserved for general signals and
                // creates nothing here.
                int groupID = enabledIndex - 1;
                //No signals to create for SC
                if (g50.Groups[groupID].Type == MEGroupType.SYS_COMPONENT) { return; }

                // Reached only for groups other than SYS_COMPONENT. CalculteIdToInsert compares
                // G50ID with selectedController while the objects are created with g50.Index, so
                // the two are expected to be equal.
                int idToInsert = CalculteIdToInsert(selectedController, groupID);
                // totalToAdd must equal the number of objects CreateSignalsWithParams creates for
                // this group. The shift reserves exactly that many ConfigIDs, so a signal added in
                // one method needs the same rule in the other.
                int totalToAdd = this.GetSignalsToAdd(g50.Index, g50.Model, g50.Compatibility, g50.Groups[groupID]);

                // Both sides are shifted by the same count from the same point before the block is
                // created at idToInsert.
                this.mInternal.IncrementIdxConfig(idToInsert - 1, totalToAdd);
                this.mExternal.IncrementIdxConfig(idToInsert - 1, totalToAdd);

                this.CreateSignalsWithParams(g50.Index, g50.Model, g50.Compatibility, g50.Groups[groupID], idToInsert);

                this.mInternal.BacObjects = this.mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                this.mExternal.MeObjects = this.mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Create the error code signals of the units for the given G50 object
        /// </summary>
        public void CreateErrorSignals(MeController g50, int selectedController)
        {
            // Error signals go directly after the controller's last existing signal. The hundred
            // IDs are the 50 indoor and 50 outdoor objects created in
            // CreateErrorSignalsWithParams.
            int idxToInsert = CalculteIdxToInsert(selectedController);
            int totalToAdd = 100;

            this.mInternal.IncrementIdxConfig(idxToInsert - 1, totalToAdd);
            this.mExternal.IncrementIdxConfig(idxToInsert - 1, totalToAdd);

            this.CreateErrorSignalsWithParams(g50, idxToInsert);

            this.mInternal.BacObjects = this.mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            this.mExternal.MeObjects = this.mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private int CalculteIdxToInsert(int selectedController)
        {
            // Returns 0 when the controller has no signals yet; otherwise one past its highest
            // ConfigID.
            if (!this.mExternal.MeObjects.Where(x => x.G50ID == selectedController).Any())
            {
                //First element
                return 0;
            }
            else
            {
                return this.mExternal.MeObjects.Where(x => x.G50ID == selectedController).ToList().OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
            }
        }

        /// <summary>
        /// Create the error code signals of the indoor and outdoor units for the given G50 object
        /// </summary>
        private void CreateErrorSignalsWithParams(MeController g50, int configID = -1)
        {
            // configID -1 appends after the existing objects. Otherwise both halves start at
            // configID.
            int configOffset;

            if (configID == -1)
            {
                //Add internal bacnet objects
                configOffset = this.mInternal.BacObjects.Count;
            }
            else
            {
                configOffset = configID;
            }

            //Create internal objects
            for (int i = 0; i < 50; i++)
            {
                // Internal indoor units take unit numbers 0 to 49 and outdoor units 50 to 99.
                // These also feed the instance formula, 15000 + unit.
                this.CreateMEBACnetObject(g50.Index, i, SIG_BAC_ME_IU_ERROR_CODE_S, configOffset++, BacnetType.AI, true, -1, -1, false, false, true);
            }

            for (int i = 50; i < 100; i++)
            {
                // Outdoor units 50 to 99 are numbered from 1 in their names. GetBACNameFromIndex
                // subtracts 49, the value of SIG_BAC_ME_MAX_HEAT_SETPOPINT_S, so unit 50 becomes
                // OutdoorUnit1.
                this.CreateMEBACnetObject(g50.Index, i, SIG_BAC_ME_OU_ERROR_CODE_S, configOffset++, BacnetType.AI, true, -1, -1, false, false, false);
            }

            //Add Jalvirix signals
            //Create external objects
            if (configID == -1)
            {
                // The external half restarts at the same ConfigID, pairing unit k on both sides.
                configOffset = this.mExternal.MeObjects.Count;
            }
            else
            {
                configOffset = configID;
            }

            for (int i = 0; i < 50; i++)
            {
                // The argument after the controller index is the unit index. The bool that follows
                // it is true for indoor units and false for outdoor units.
                this.mExternal.CreateMEObject(configOffset, configOffset++, -1, g50.Index, i, true, false, true, true, JalvirixMe.SIGNAL_IUOU_ALARMCODE, SIG_BAC_ME_IU_ERROR_CODE_S);
            }

            for (int i = 50; i < 100; i++)
            {
                this.mExternal.CreateMEObject(configOffset, configOffset++, -1, g50.Index, i, false, false, true, true, JalvirixMe.SIGNAL_IUOU_ALARMCODE, SIG_BAC_ME_OU_ERROR_CODE_S);
            }
        }

        /// <summary>
        /// Generate the string that identifies the ME Bacnet Object
        /// </summary>
        private string GetBACNameFromIndex(int g50Index, int signalSpecIndex, int groupIndex, int unitSignal = -1, bool isIndoor = false)
        {
            // Three name forms: fixed text for general signals, CxIndoorUnitN or CxOutdoorUnitN
            // for unit error signals, and a CxGy prefix plus a suffix for group signals, where x
            // is controller + 1 and y is group + 1.
            if (groupIndex == -1 && unitSignal == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_ME_ALL_COMM_ERR:
                        return "Centralized controller communication error ";

                    case SIG_BAC_ME_ALL_RESET_ERR:
                        return "Reset errors (all groups)";

                    case SIG_BAC_ME_ALL_ON_OFF:
                        return "On/Off (all groups)";

                    case SIG_BAC_ME_ALL_MODE_IC:
                        return "Mode (all IC groups)";

                    case SIG_BAC_ME_ALL_MODE_LOSSNAY:
                        return "Mode (all Lossnay groups)";

                    case SIG_BAC_ME_ALL_FANSPEED_IC:
                        return "Fan Speed (all IC groups)";

                    case SIG_BAC_ME_ALL_FANSPEED_LOSSNAY:
                        return "Fan Speed (all Lossnay groups)";

                    case SIG_BAC_ME_ALL_VANE_POS:
                        return "Vane Position (all IC groups)";

                    case SIG_BAC_ME_ALL_SETPOINT:
                        return "Setpoint (all the groups)";
                }
            }
            else if (unitSignal != -1)
            {
                if (isIndoor)
                {
                    // Example: controller 0, unit 4 gives "C1IndoorUnit5_ErrorCode_S".
                    return string.Format("C{0}IndoorUnit{1}_ErrorCode_S", g50Index + 1, unitSignal + 1);
                }
                else
                {
                    // Example: controller 1, unit 57 gives 57 − 49 = 8, so the name is
                    // "C2OutdoorUnit8_ErrorCode_S".
                    return string.Format("C{0}OutdoorUnit{1}_ErrorCode_S", g50Index + 1, unitSignal - SIG_BAC_ME_MAX_HEAT_SETPOPINT_S);
                }
            }
            else
            {
                // Example: controller 0, group 2, SIG_BAC_ME_ONOFF_S gives "C1G3_On/Off_S". The
                // IC, LC and ATH variants of mode, fan speed and setpoint share suffixes, so their
                // names differ only in _S or _C.
                string name = string.Format("C{0}G{1}", g50Index + 1, groupIndex + 1);

                switch (signalSpecIndex)
                {
                    case SIG_BAC_ME_ONOFF_S:
                        return name + "_On/Off_S";

                    case SIG_BAC_ME_ONOFF_C:
                        return name + "_On/Off_C";

                    case SIG_BAC_ME_MODE_IC_S:
                        return name + "_Mode_S";

                    case SIG_BAC_ME_MODE_LOSS_S:
                        return name + "_Mode_S";

                    case SIG_BAC_ME_MODE_ATH_S:
                        return name + "_Mode_S";

                    case SIG_BAC_ME_MODE_IC_C:
                        return name + "_Mode_C";

                    case SIG_BAC_ME_MODE_LOSS_C:
                        return name + "_Mode_C";

                    case SIG_BAC_ME_MODE_ATH_C:
                        return name + "_Mode_C";

                    case SIG_BAC_ME_FANSPEED_IC_S:
                        return name + "_FanSpeed_S";

                    case SIG_BAC_ME_FANSPEED_LOSS_S:
                        return name + "_FanSpeed_S";

                    case SIG_BAC_ME_FANSPEED_IC_C:
                        return name + "_FanSpeed_C";

                    case SIG_BAC_ME_FANSPEED_LOSS_C:
                        return name + "_FanSpeed_C";

                    case SIG_BAC_ME_VANES_IC_S:
                        return name + "_Vanes_S";

                    case SIG_BAC_ME_VANES_IC_C:
                        return name + "_Vanes_C";

                    case SIG_BAC_ME_SETPOINT_IC_S:
                        return name + "_Setpoint_S";

                    case SIG_BAC_ME_SETPOINT_ATH_S:
                        return name + "_Setpoint_S";

                    case SIG_BAC_ME_SETPOINT_IC_C:
                        return name + "_Setpoint_C";

                    case SIG_BAC_ME_SETPOINT_ATH_C:
                        return name + "_Setpoint_C";

                    case SIG_BAC_ME_AMB_TEMP_S:
                        return name + "_AmbientTemp_S";

                    case SIG_BAC_ME_OP_STATUS_S:
                        return name + "_OperationalStatus_LS_OA_S";

                    case SIG_BAC_ME_OP_STATUS_C:
                        return name + "_OperationalStatus_LS_OA_C";

                    case SIG_BAC_ME_OP_TIME_x100_S:
                        return name + "_OperationTimex100_S";

                    case SIG_BAC_ME_OP_TIME_d100_S:
                        return name + "_OperationTime%100_S";

                    case SIG_BAC_ME_ERR_STATUS_S:
                        return name + "_ErrorStatus_S";

                    case SIG_BAC_ME_ERR_CODE_S:
                        return name + "_ErrorCode_S";

                    case SIG_BAC_ME_ERR_RESET_C:
                        return name + "_ErrorReset_C";

                    case SIG_BAC_ME_MODEL_S:
                        return name + "_Model_S";

                    case SIG_BAC_ME_ALLOW_ONOFF_PANEL_S:
                        return name + "_Allow_ONOFF_Panel_S";

                    case SIG_BAC_ME_ALLOW_ONOFF_PANEL_C:
                        return name + "_Allow_ONOFF_Panel_C";

                    case SIG_BAC_ME_ALLOW_MODE_PANEL_S:
                        return name + "_Allow_MODE_Panel_S";

                    case SIG_BAC_ME_ALLOW_MODE_PANEL_C:
                        return name + "_Allow_MODE_Panel_C";

                    case SIG_BAC_ME_ALLOW_SETPOINT_PANEL_S:
                        return name + "_Allow_SETPOINT_Panel_S";

                    case SIG_BAC_ME_ALLOW_SETPOINT_PANEL_C:
                        return name + "_Allow_SETPOINT_Panel_c";

                    case SIG_BAC_ME_ALLOW_FILTERRESET_PANEL_S:
                        return name + "_Allow_FILTERRESET_Panel_S";

                    case SIG_BAC_ME_ALLOW_FILTERRESET_PANEL_C:
                        return name + "_Allow_FILTERRESET_Panel_C";

                    case SIG_BAC_ME_ALLOW_FANSPEED_PANEL_S:
                        return name + "_Allow_FANSPEED_Panel_S";

                    case SIG_BAC_ME_ALLOW_FANSPEED_PANEL_C:
                        return name + "_Allow_FANSPEED_Panel_C";

                    case SIG_BAC_ME_ALLOW_VANES_PANEL_S:
                        return name + "_Allow_VANES_Panel_S";

                    case SIG_BAC_ME_ALLOW_VANES_PANEL_C:
                        return name + "_Allow_VANES_Panel_C";

                    case SIG_BAC_ME_ALLOW_TIMER_PANEL_S:
                        return name + "_Allow_TIMER_Panel_S";

                    case SIG_BAC_ME_ALLOW_TIMER_PANEL_C:
                        return name + "_Allow_TIMER_Panel_C";

                    case SIG_BAC_ME_SETBACK_CONTROL_S:
                        return name + "_SetbackControl_S";

                    case SIG_BAC_ME_SETBACK_CONTROL_C:
                        return name + "_SetbackControl_C";

                    case SIG_BAC_ME_MIN_COOL_SETPOPINT_S:
                        return name + "_Min_Cool_Setpoint_S";

                    case SIG_BAC_ME_MIN_COOL_SETPOPINT_C:
                        return name + "_Min_Cool_Setpoint_C";

                    case SIG_BAC_ME_MAX_COOL_SETPOPINT_S:
                        return name + "_Max_Cool_Setpoint_S";

                    case SIG_BAC_ME_MAX_COOL_SETPOPINT_C:
                        return name + "_Max_Cool_Setpoint_C";

                    case SIG_BAC_ME_MIN_HEAT_SETPOPINT_S:
                        return name + "_Min_Heat_Setpoint_S";

                    case SIG_BAC_ME_MIN_HEAT_SETPOPINT_C:
                        return name + "_Min_Heat_Setpoint_C";

                    case SIG_BAC_ME_MAX_HEAT_SETPOPINT_S:
                        return name + "_Max_Heat_Setpoint_S";

                    case SIG_BAC_ME_MAX_HEAT_SETPOPINT_C:
                        return name + "_Max_Heat_Setpoint_C";

                    case SIG_BAC_ME_MIN_AUTO_SETPOPINT_S:
                        return name + "_Min_Auto_Setpoint_S";

                    case SIG_BAC_ME_MIN_AUTO_SETPOPINT_C:
                        return name + "_Min_Auto_Setpoint_C";

                    case SIG_BAC_ME_MAX_AUTO_SETPOPINT_S:
                        return name + "_Max_Auto_Setpoint_S";

                    case SIG_BAC_ME_MAX_AUTO_SETPOPINT_C:
                        return name + "_Max_Auto_Setpoint_C";

                    case SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_S:
                        return name + "_CoolDryAuto_Upper_DualSetpoint_S";

                    case SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_C:
                        return name + "_CoolDryAuto_Upper_DualSetpoint_C";

                    case SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_S:
                        return name + "_Heating_ATW_HWHP_Setpoint_S";

                    case SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_C:
                        return name + "_Heating_ATW_HWHP_Setpoint_C";

                    case SIG_BAC_ME_AUTO_HEAT_LOWER_DUAL_SETPOINT_S:
                        return name + "_AutoHeat_Lower_DualSetpoint_S";

                    case SIG_BAC_ME_AUTO_HEAT_LOWER_DUAL_SETPOINT_C:
                        return name + "_AutoHeat_Lower_DualSetpoint_C";

                    case SIG_BAC_ME_HEATING_ECO_SETPOINT_S:
                        return name + "_HeatingECO_Setpoint_S";

                    case SIG_BAC_ME_HEATING_ECO_SETPOINT_C:
                        return name + "_HeatingECO_Setpoint_C";

                    case SIG_BAC_ME_AUTOSINGLE_SETPOINT_S:
                        return name + "_AutoSingle_Setpoint_S";

                    case SIG_BAC_ME_AUTOSINGLE_SETPOINT_C:
                        return name + "_AutoSingle_Setpoint_C";

                    case SIG_BAC_ME_HOTWATER_SETPOINT_S:
                        return name + "_HotWater_Setpoint_S";

                    case SIG_BAC_ME_HOTWATER_SETPOINT_C:
                        return name + "_HotWater_Setpoint_C";

                    case SIG_BAC_ME_SETBACK_UPPER_SETPOINT_S:
                        return name + "_Setback_Upper_Setpoint_S";

                    case SIG_BAC_ME_SETBACK_UPPER_SETPOINT_C:
                        return name + "_Setback_Upper_Setpoint_C";

                    case SIG_BAC_ME_SETBACK_LOWER_SETPOINT_S:
                        return name + "_Setback_Lower_Setpoint_S";

                    case SIG_BAC_ME_SETBACK_LOWER_SETPOINT_C:
                        return name + "_Setback_Lower_Setpoint_C";

                    case SIG_BAC_ME_ANTIFREEZE_SETPOINT_S:
                        return name + "_Antifreeze_Setpoint_S";

                    case SIG_BAC_ME_ANTIFREEZE_SETPOINT_C:
                        return name + "_Antifreeze_Setpoint_C";

                    case SIG_BAC_ME_COOLING_SETPOINT_S:
                        return name + "_Cooling_Setpoint_S";

                    case SIG_BAC_ME_COOLING_SETPOINT_C:
                        return name + "_Cooling_Setpoint_C";

                    case SIG_BAC_ME_ROOM_HUMIDITY_S:
                        return name + "_Room_Humidity_S";

                    case SIG_BAC_ME_BRIGHTNESS_S:
                        return name + "_Brightness_S";

                    case SIG_BAC_ME_OCCUPANCY_S:
                        return name + "_Occupancy_S";

                    case SIG_BAC_ME_OUTDOOR_TEMP_S:
                        return name + "_Outdoor_Temperature_S";

                    case SIG_BAC_ME_FILTER_STATUS_S:
                        return name + "_FilterStatus_S";

                    case SIG_BAC_ME_DIRTY_FILTER_RESET_S:
                        return name + "_DirtyFilter_Reset_C";

                    case SIG_BAC_ME_CONS_YESTERDAY:
                        return name + "_Consumption Yesterday_S";

                    case SIG_BAC_ME_CONS_TODAY:
                        return name + "_Consumption Today_S";

                    case SIG_BAC_ME_CONS_TOTAL:
                        return name + "_Consumption Total_S";

                    case SIG_BAC_ME_CONS_YESTERDAY_HEAT:
                        return name + "_Consumption Yesterday_S_Heat";

                    case SIG_BAC_ME_CONS_TODAY_HEAT:
                        return name + "_Consumption Today_S_Heat";

                    case SIG_BAC_ME_CONS_TOTAL_HEAT:
                        return name + "_Consumption Total_S_Heat";

                    case SIG_BAC_ME_CONS_YESTERDAY_COOL:
                        return name + "_Consumption Yesterday_S_Cool";

                    case SIG_BAC_ME_CONS_TODAY_COOL:
                        return name + "_Consumption Today_S_Cool";

                    case SIG_BAC_ME_CONS_TOTAL_COOL:
                        return name + "_Consumption Total_S_Cool";
                }
            }
            // Any id without a case, in any of the three tables, gives an empty name.
            return "";
        }

        /// <summary>
        /// Returns the number of new signals to be created in both sides given a Controller model
        /// and a groupType
        /// </summary>
        internal int GetSignalsToAdd(int g50Index, ControllerModel controllerModel, CompatibilityMode compatibility, MeGroup group)
        {
            // Counts the objects CreateSignalsWithParams will create for one group on each side.
            // Each test mirrors a block there by group type, controller model, compatibility and
            // group flags. Example: an IC group with FanSpeed 4 on a model other than AE_200 or
            // EB_50GU, without consumption: 2 + 2 + 2 + 2 + 3 + 2 + 5 + 2 + 5 + 2 + 12 + 2 = 41.
            int totalSignals = 0;

            totalSignals += 2; //ON/OFF (S/C)

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                totalSignals += 2; //ModeIC (S/C)

                // FanSpeed below 2 adds no fan-speed pair.
                if (group.FanSpeed >= 2)
                {
                    totalSignals += 2; //FanSpeedIC (S/C)
                }
                if (group.Type == MEGroupType.IC)
                {
                    totalSignals += 2; //Vanes (S/C)
                }
                // Setpoint status, setpoint command and ambient temperature are three single
                // objects, not a status/command pair.
                totalSignals += 3; //Setpoint IC (S/C) and Ambient Temperature

                if (group.Type == MEGroupType.IC)
                {
                    totalSignals += 2; //OperationalStatus Low/high (S/C)
                }
            }
            else if (group.Type == MEGroupType.LC)
            {
                totalSignals += 2; //ModeLOSS (S/C)

                if (group.FanSpeed >= 2)
                {
                    totalSignals += 2; //FanSpeedLOSS (S/C)
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // BU, WH and CEH groups: mode status and command, setpoint status and command, and
                // ambient temperature.
                totalSignals += 5; //Mode ATH (S/C), Setpoint(S/C), Temperature
            }

            // This group of five and the group of five after the setpoint-panel pair are added for
            // every group type that reaches this method.
            totalSignals += 5; //Operation time x100, %100 (S), Error status (S), Error code (S), Error reset (C)

            if (group.Type != MEGroupType.LC)
            {
                totalSignals += 2; //Allow setpoint panel (S/C)
            }

            totalSignals += 5; //Model (S), Allow on/off panel (S/C), Allow mode panel (S/C)

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                totalSignals += 2; //Allow filter reset panel (S/C)

                // The fan-speed, vanes and timer panel pairs need an AE_200 or EB_50GU controller
                // in NEW_MODEL compatibility. The setback pair further down needs only the model.
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL)
                    {
                        totalSignals += 2; //Allow fan speed panel (S/C)
                    }
                }
            }
            if (group.Type == MEGroupType.IC)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL)
                    {
                        totalSignals += 2; //Allow vanes panel (S/C)
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL)
                    {
                        totalSignals += 2; //Allow timer panel (S/C)
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    totalSignals += 2; //Setback control (S/C)
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                totalSignals += 12; //Min/Max cool, heat and auto setpoints (S/C)
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    // Dual-setpoint IC and FU groups on those models add 6 (auto single, setback
                    // upper and setback lower, each as status and command), and 4 more in
                    // NEW_MODEL compatibility.
                    if (group.DualSetPoint)
                    {
                        if (compatibility == CompatibilityMode.NEW_MODEL)
                        {
                            totalSignals += 4; //CoolDryAuto Upper S/C , Auto Heat Lower S/C
                        }

                        totalSignals += 6; //AutoSingle Setpoint, Setback Upper/lower Setpoint
                    }
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (group.DualSetPoint)
                    {
                        // Ten objects: five setpoint pairs, from the heating ATW pair to the
                        // cooling pair.
                        totalSignals += 10; /* HEATING_ATW_HWHPSETPOINT CEH, HOTWATER_SETPOINT WH, Antifreeze Setpoint BU, ATW cool setpoint, ATW heating setpoint*/
                    }
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (group.Urc)
                    {
                        totalSignals += 3; //Humidity, Brightness, Occupancy S
                    }
                }
            }
            // The CEH outdoor temperature needs AE_200 itself; EB_50GU does not add it.
            if (group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.AE_200)
                {
                    totalSignals += 1; //OutdoorTemperature
                }
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU || group.Type == MEGroupType.LC)
            {
                totalSignals += 2; //FilterStatus and Reset (S,C)
            }
            // Consumption adds 3 per group in GENERAL_CONSUMPTION mode and 6 in any other mode,
            // whatever the group type.
            if (this.mExternal.ConsumptionFunc.Enabled)
            {
                if (this.mExternal.ConsumptionFunc.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    totalSignals += 3;
                }
                else
                {
                    totalSignals += 6;
                }
            }

            return totalSignals;
        }

        /// <summary>
        /// Delete the group signal for both lists, Internal and External
        /// </summary>
        /// <param name="enabledIndex">In order to identify general signals use 0</param>
        private void DeleteGroupSignals(MeController g50, int enabledIndex)
        {
            if (enabledIndex != 0)
            {
                int groupIndex = enabledIndex - 1;
                // Removes the group's objects from both lists, highest ConfigID first.
                // enabledIndex 0 removes nothing.
                foreach (var meObject in this.mExternal.MeObjects.Where(x => x.GroupID == groupIndex && x.G50ID == g50.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
                {
                    this.DeleteObject(meObject.ConfigID);
                }
            }
        }

        /// <summary>
        /// Create all signals for the specific G50 object defined by the index i
        /// controllerModel and groupType are used to create the speciffic signals
        /// </summary>
        private void CreateSignalsWithParams(int g50Index, ControllerModel controllerModel, CompatibilityMode compatibility, MeGroup group, int configID = -1)
        {
            // Creates one group's block twice: first the BACnet objects, then the external
            // objects, both starting at configID. Each branch has a twin in the external half and
            // a count in GetSignalsToAdd. Adding, removing or reordering a signal means changing
            // all three the same way, or the objects at equal ConfigIDs stop describing the same
            // signal.
            int configOffset;
            if (configID == -1)
            {
                //Add internal bacnet objects
                configOffset = this.mInternal.BacObjects.Count;
            }
            else
            {
                configOffset = configID;
            }

            // ID0 ON/OFF_S
            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ONOFF_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);

            // ID1 ON/OFF_C
            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ONOFF_C, configOffset++, BacnetType.BO, true, -1, -1, false, false);

            // IC and FU share the mode, fan speed and setpoint signals. Only IC adds vanes and
            // operational status.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // ID2 Mode_IC_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MODE_IC_S, configOffset++, BacnetType.MI, true, -1, -1, false, false);

                // ID5 Mode_IC_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MODE_IC_C, configOffset++, BacnetType.MO, true, -1, -1, false, false, 6);

                // Each FanSpeed value passes a different remapping ID to the command: 2 for
                // FanSpeed 4, 12 for 3, and 13 for 2. The last two are given as the values of
                // SIG_BAC_ME_VANES_IC_S and SIG_BAC_ME_VANES_IC_C. Other FanSpeed values create no
                // fan-speed objects.
                if (group.FanSpeed == 4)
                {
                    // ID8 FanSpeed_IC_S
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FANSPEED_IC_S, configOffset++, BacnetType.MI, true, -1, -1, false, false);
                    // ID10 FanSpeed_IC_C
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FANSPEED_IC_C, configOffset++, BacnetType.MO, true, -1, -1, false, false, 2);
                }
                else if (group.FanSpeed == 3)
                {
                    // ID8 FanSpeed_IC_S
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FANSPEED_IC_S, configOffset++, BacnetType.MI, true, -1, -1, false, false);
                    // ID10 FanSpeed_IC_C
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FANSPEED_IC_C, configOffset++, BacnetType.MO, true, -1, -1, false, false, SIG_BAC_ME_VANES_IC_S);
                }
                else if (group.FanSpeed == 2)
                {
                    // ID8 FanSpeed_IC_S
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FANSPEED_IC_S, configOffset++, BacnetType.MI, true, -1, -1, false, false);
                    // ID10 FanSpeed_IC_C
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FANSPEED_IC_C, configOffset++, BacnetType.MO, true, -1, -1, false, false, SIG_BAC_ME_VANES_IC_C);
                }

                // The vanes command uses remapping 8. The operational-status command further down
                // uses remapping 1.
                if (group.Type == MEGroupType.IC)
                {
                    // ID12 Vanes_IC_S
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_VANES_IC_S, configOffset++, BacnetType.MI, true, -1, -1, false, false);

                    // ID13 Vanes_IC_C
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_VANES_IC_C, configOffset++, BacnetType.MO, true, -1, -1, false, false, 8);
                }

                // ID14 Setpoint_IC_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_SETPOINT_IC_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID16 Setpoint_IC_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_SETPOINT_IC_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID18 Temperature Ambient
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_AMB_TEMP_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                if (group.Type == MEGroupType.IC)
                {
                    // ID19 OperationalStatus Low/High S
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_OP_STATUS_S, configOffset++, BacnetType.MI, true, -1, -1, false, false);
                    // ID20 OperationalStatus Low/High C
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_OP_STATUS_C, configOffset++, BacnetType.MO, true, -1, -1, false, false, 1);
                }
            }
            else if (group.Type == MEGroupType.LC)
            {
                // ID3 Mode_LOSS_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MODE_LOSS_S, configOffset++, BacnetType.MI, true, -1, -1, false, false);

                // ID6 Mode_LOSS_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MODE_LOSS_C, configOffset++, BacnetType.MO, true, -1, -1, false, false, 1);

                // LC fan-speed commands pass remapping 11 for four speeds, 10 for three and 7 for
                // two. 11 and 10 are given as the values of SIG_BAC_ME_FANSPEED_LOSS_C and
                // SIG_BAC_ME_FANSPEED_IC_C.
                if (group.FanSpeed == 4)
                {
                    // ID9 FanSpeed_LOSS_S
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FANSPEED_LOSS_S, configOffset++, BacnetType.MI, true, -1, -1, false, false);
                    // ID11 FanSpeed_LOSS_C
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FANSPEED_LOSS_C, configOffset++, BacnetType.MO, true, -1, -1, false, false, SIG_BAC_ME_FANSPEED_LOSS_C);
                }
                else if (group.FanSpeed == 3)
                {
                    // ID9 FanSpeed_LOSS_S
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FANSPEED_LOSS_S, configOffset++, BacnetType.MI, true, -1, -1, false, false);
                    // ID11 FanSpeed_LOSS_C
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FANSPEED_LOSS_C, configOffset++, BacnetType.MO, true, -1, -1, false, false, SIG_BAC_ME_FANSPEED_IC_C);
                }
                else if (group.FanSpeed == 2)
                {
                    // ID9 FanSpeed_LOSS_S
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FANSPEED_LOSS_S, configOffset++, BacnetType.MI, true, -1, -1, false, false);
                    // ID11 FanSpeed_LOSS_C
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FANSPEED_LOSS_C, configOffset++, BacnetType.MO, true, -1, -1, false, false, 7);
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ID4  MODE_ATH_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MODE_ATH_S, configOffset++, BacnetType.MI, true, -1, -1, false, false);

                // ID7  MODE_ATH_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MODE_ATH_C, configOffset++, BacnetType.MO, true, -1, -1, false, false, 2);

                // ID15 Setpoint_ATH_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_SETPOINT_ATH_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID17 Setpoint_ATH_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_SETPOINT_ATH_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID18 Temperature Ambient
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_AMB_TEMP_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);
            }

            //ID21 OPERATION_TIMEx100
            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_OP_TIME_x100_S, configOffset++, BacnetType.AI, true, 95, -1, false, false);

            //ID22 OPERATION_TIME%100
            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_OP_TIME_d100_S, configOffset++, BacnetType.AI, true, 95, -1, false, false);

            // ID23 Error_Status_S
            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ERR_STATUS_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);

            //ID24 ERROR_CODE_S
            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ERR_CODE_S, configOffset++, BacnetType.AI, true, 95, -1, false, false);

            // ID25 Error Reset C
            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ERR_RESET_C, configOffset++, BacnetType.BO, true, -1, -1, false, false);

            // ID26 MODEL_S
            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MODEL_S, configOffset++, BacnetType.MI, true, -1, -1, false, false);

            // ID27 ALLOW_ONOFF_PANEL_S
            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_ONOFF_PANEL_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);

            // ID28 ALLOW_ONOFF_PANEL_C
            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_ONOFF_PANEL_C, configOffset++, BacnetType.BO, true, -1, -1, false, false);

            // ID29 ALLOW_MODE_PANEL_S
            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_MODE_PANEL_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);

            // ID30 ALLOW_MODE_PANEL_C
            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_MODE_PANEL_C, configOffset++, BacnetType.BO, true, -1, -1, false, false);

            // LC groups get no setpoint-panel pair.
            if (group.Type != MEGroupType.LC)
            {
                // ID31 ALLOW_SETPOINT_PANEL_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_SETPOINT_PANEL_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);

                // ID32 ALLOW_SETPOINT_PANEL_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_SETPOINT_PANEL_C, configOffset++, BacnetType.BO, true, -1, -1, false, false);
            }

            // Filter-reset panel permissions exist for IC, LC and FU. The fan-speed panel pair
            // inside this block also needs an AE_200 or EB_50GU model in NEW_MODEL compatibility.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                // ID33 ALLOW_FILTRESET_PANEL_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_FILTERRESET_PANEL_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);

                // ID34 ALLOW_FILTRESET_PANEL_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_FILTERRESET_PANEL_C, configOffset++, BacnetType.BO, true, -1, -1, false, false);

                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL)
                    {
                        // ID35 ALLOW_FANSPEED_PANEL_S
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_FANSPEED_PANEL_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);

                        // ID36 ALLOW_FANSPEED_PANEL_C
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_FANSPEED_PANEL_C, configOffset++, BacnetType.BO, true, -1, -1, false, false);
                    }
                }
            }

            if (group.Type == MEGroupType.IC)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL)
                    {
                        // ID37 ALLOW_VANES_PANEL_S
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_VANES_PANEL_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);

                        // ID38 ALLOW_VANES_PANEL_C
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_VANES_PANEL_C, configOffset++, BacnetType.BO, true, -1, -1, false, false);
                    }
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL)
                    {
                        // ID39 ALLOW_TIMER_PANEL_S
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_TIMER_PANEL_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);

                        // ID40 ALLOW_TIMER_PANEL_C
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ALLOW_TIMER_PANEL_C, configOffset++, BacnetType.BO, true, -1, -1, false, false);
                    }
                }
            }

            // Setback control depends only on group type and controller model, not on
            // compatibility.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    // ID41 SetbackControl_S
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_SETBACK_CONTROL_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);

                    // ID42 SetbackControl_C
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_SETBACK_CONTROL_C, configOffset++, BacnetType.BO, true, -1, -1, false, false);
                }
            }

            // Twelve min and max setpoint objects for IC and FU. Like the other setpoint and
            // temperature objects here, they pass the value 62 (SIG_BAC_ME_HEATING_ECO_SETPOINT_C)
            // as units.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // ID43 Min_Cool_Setpoint_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MIN_COOL_SETPOPINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID44 Min_Cool_Setpoint_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MIN_COOL_SETPOPINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID45 Max_Cool_Setpoint_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MAX_COOL_SETPOPINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID46 AMax_Cool_Setpoint_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MAX_COOL_SETPOPINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID47 Min_Heat_Setpoint_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MIN_HEAT_SETPOPINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID48 Min_Heat_Setpoint_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MIN_HEAT_SETPOPINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID49 Max_Heat_Setpoint_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MAX_HEAT_SETPOPINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID50 Max_Heat_Setpoint_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MAX_HEAT_SETPOPINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID51 Min_Auto_Setpoint_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MIN_AUTO_SETPOPINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID52 Min_Auto_Setpoint_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MIN_AUTO_SETPOPINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID53 Max_Auto_Setpoint_S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MAX_AUTO_SETPOPINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                // ID54 Max_Auto_Setpoint_C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_MAX_AUTO_SETPOPINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);
            }

            // Upper and lower dual setpoints need NEW_MODEL compatibility. Auto single and the
            // setback pairs need only DualSetPoint on an AE_200 or EB_50GU controller.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (group.DualSetPoint)
                    {
                        if (compatibility == CompatibilityMode.NEW_MODEL)
                        {
                            //ID55 Cool_dry_Auto_Setpoint_S
                            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                            // ID56 Cool_dry_Auto_Setpoint_C
                            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                            //ID59 AUTO_HEAT_LOWER_DUAL_SETPOINT_S
                            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_AUTO_HEAT_LOWER_DUAL_SETPOINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                            // ID60 AUTO_HEAT_LOWER_DUAL_SETPOINT_C
                            this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_AUTO_HEAT_LOWER_DUAL_SETPOINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);
                        }

                        //ID63 _AUTOSINGLE_SETPOINT_S
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_AUTOSINGLE_SETPOINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                        // ID64 _AUTOSINGLE_SETPOINT_C
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_AUTOSINGLE_SETPOINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                        //ID67 _SETBACK_UPPER_SETPOINT_S
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_SETBACK_UPPER_SETPOINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                        // ID68 _SETBACK_UPPER_SETPOINT_C
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_SETBACK_UPPER_SETPOINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                        //ID69 _SETBACK_LOWER_SETPOINT_S
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_SETBACK_LOWER_SETPOINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                        // ID70 _SETBACK_LOWER_SETPOINT_C
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_SETBACK_LOWER_SETPOINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);
                    }
                }
            }

            // BU, WH and CEH dual-setpoint objects follow the order heating ATW, heating eco, hot
            // water, antifreeze, cooling. The external half must keep the same order.
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (group.DualSetPoint)
                    {
                        //ID57 HEATING_ATW_HWHPSETPOINT_S
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);
                        // ID58 HEATING_ATW_HWHPSETPOINT_C
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                        //ID61 HEATING_ECO_SETPOINT_S
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_HEATING_ECO_SETPOINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);
                        // ID62 HEATING_ECO_SETPOINT_C
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                        //ID65 HOTWATER_SETPOINT_S
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_HOTWATER_SETPOINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);
                        // ID66 HOTWATER_SETPOINT_C
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_HOTWATER_SETPOINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                        //ID71 ANTIFREEZE_SETPOINT_S
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ANTIFREEZE_SETPOINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);
                        // ID72 ANTIFREEZE_SETPOINT_C
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ANTIFREEZE_SETPOINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);

                        //ID73 COOLING_SETPOINT_S
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_COOLING_SETPOINT_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);
                        // ID74 COOLING_SETPOINT_C
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_COOLING_SETPOINT_C, configOffset++, BacnetType.AO, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);
                    }
                }
            }

            // URC objects for IC and FU on those models. The humidity reading passes 29, the value
            // of SIG_BAC_ME_ALLOW_MODE_PANEL_S, as units.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (group.Urc)
                    {
                        //ID75 Relative Room Humidity
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_ROOM_HUMIDITY_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_ALLOW_MODE_PANEL_S, -1, false, false);
                        // ID76 Brightness
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_BRIGHTNESS_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);
                        // ID77 Occupancy
                        this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_OCCUPANCY_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);
                    }
                }
            }
            // CEH outdoor temperature needs AE_200 specifically.
            if (group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.AE_200)
                {
                    // ID78 Outdoor Temperature S
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_OUTDOOR_TEMP_S, configOffset++, BacnetType.AI, true, SIG_BAC_ME_HEATING_ECO_SETPOINT_C, -1, false, false);
                }
            }

            // Filter status and filter reset are created for IC, FU and LC groups.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU || group.Type == MEGroupType.LC)
            {
                //ID79 Filter Status S
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_FILTER_STATUS_S, configOffset++, BacnetType.BI, true, -1, -1, false, false);

                //ID80 Filter Reset C
                this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_DIRTY_FILTER_RESET_S, configOffset++, BacnetType.BO, true, -1, -1, false, false);
            }

            if (this.mExternal.ConsumptionFunc.Enabled)
            {
                // The local named prefix ends up in the conversionID parameter. With KWH it is 14,
                // the value of SIG_BAC_ME_SETPOINT_IC_S; otherwise it is -1.
                int prefix = this.mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH ? SIG_BAC_ME_SETPOINT_IC_S : -1;
                // The local named scaler ends up in the units parameter: 19
                // (SIG_BAC_ME_OP_STATUS_S) for KWH, otherwise 18 (SIG_BAC_ME_AMB_TEMP_S).
                int scaler = this.mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH ? SIG_BAC_ME_OP_STATUS_S : SIG_BAC_ME_AMB_TEMP_S;
                if (this.mExternal.ConsumptionFunc.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_CONS_YESTERDAY, configOffset++, BacnetType.AI, true, scaler, -1, false, false, prefix);

                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_CONS_TODAY, configOffset++, BacnetType.AI, true, scaler, -1, false, false, prefix);

                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_CONS_TOTAL, configOffset++, BacnetType.AI, true, scaler, -1, false, false, prefix);
                }
                else
                {
                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_CONS_YESTERDAY_HEAT, configOffset++, BacnetType.AI, true, scaler, -1, false, false, prefix);

                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_CONS_TODAY_HEAT, configOffset++, BacnetType.AI, true, scaler, -1, false, false, prefix);

                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_CONS_TOTAL_HEAT, configOffset++, BacnetType.AI, true, scaler, -1, false, false, prefix);

                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_CONS_YESTERDAY_COOL, configOffset++, BacnetType.AI, true, scaler, -1, false, false, prefix);

                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_CONS_TODAY_COOL, configOffset++, BacnetType.AI, true, scaler, -1, false, false, prefix);

                    this.CreateMEBACnetObject(g50Index, group.Idx, SIG_BAC_ME_CONS_TOTAL_COOL, configOffset++, BacnetType.AI, true, scaler, -1, false, false, prefix);
                }
            }

            //Create external objects
            if (configID == -1)
            {
                // The external half restarts at the same ConfigID as the BACnet half, so each
                // object created below pairs with the BACnet object created in the same order
                // above.
                configOffset = this.mExternal.MeObjects.Count;
            }
            else
            {
                configOffset = configID;
            }

            // ID0 ON/OFF_S
            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 0, SIG_BAC_ME_ONOFF_S);

            // ID1 ON/OFF_C
            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 0, SIG_BAC_ME_ONOFF_C);

            // Status signals pass a remapping ID and true as their last two arguments. Mode uses 5
            // for status while the BACnet command uses 6. Fan speed uses the same 2, 12 or 13 as
            // its command.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // ID2 Mode_IC_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 1, SIG_BAC_ME_MODE_IC_S, 5, true);

                // ID5 Mode_IC_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 1, SIG_BAC_ME_MODE_IC_C);

                if (group.FanSpeed == 4)
                {
                    // ID8 FanSpeed_IC_S
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 2, SIG_BAC_ME_FANSPEED_IC_S, 2, true);
                    // ID10 FanSpeed_IC_C
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 2, SIG_BAC_ME_FANSPEED_IC_C);
                }
                else if (group.FanSpeed == 3)
                {
                    // ID8 FanSpeed_IC_S
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 2, SIG_BAC_ME_FANSPEED_IC_S, SIG_BAC_ME_VANES_IC_S, true);
                    // ID10 FanSpeed_IC_C
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 2, SIG_BAC_ME_FANSPEED_IC_C);
                }
                else if (group.FanSpeed == 2)
                {
                    // ID8 FanSpeed_IC_S
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 2, SIG_BAC_ME_FANSPEED_IC_S, SIG_BAC_ME_VANES_IC_C, true);
                    // ID10 FanSpeed_IC_C
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 2, SIG_BAC_ME_FANSPEED_IC_C);
                }

                // Vanes status passes remapping 8 and true, the same ID as the BACnet vanes
                // command.
                if (group.Type == MEGroupType.IC)
                {
                    // ID12 Vanes_IC_S
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 3, SIG_BAC_ME_VANES_IC_S, 8, true);

                    // ID13 Vanes_IC_C
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 3, SIG_BAC_ME_VANES_IC_C);
                }

                // ID14 Setpoint_IC_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 4, SIG_BAC_ME_SETPOINT_IC_S);

                // ID16 Setpoint_IC_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 4, SIG_BAC_ME_SETPOINT_IC_C);

                // ID18 Temperature Ambient
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 5, SIG_BAC_ME_AMB_TEMP_S);

                // Operational status passes remapping 1 and true, the same ID as its BACnet
                // command.
                if (group.Type == MEGroupType.IC)
                {
                    // ID19 OperationalStatus Low/High S
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 6, SIG_BAC_ME_OP_STATUS_S, 1, true);
                    // ID20 OperationalStatus Low/High C
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 6, SIG_BAC_ME_OP_STATUS_C);
                }
            }
            else if (group.Type == MEGroupType.LC)
            {
                // ID3 Mode_LOSS_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 1, SIG_BAC_ME_MODE_LOSS_S, 1, true);

                // ID6 Mode_LOSS_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 1, SIG_BAC_ME_MODE_LOSS_C);

                // LC fan-speed status uses the same remapping IDs as the LC command: 11, 10 or 7
                // by FanSpeed.
                if (group.FanSpeed == 4)
                {
                    // ID9 FanSpeed_LOSS_S
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 2, SIG_BAC_ME_FANSPEED_LOSS_S, SIG_BAC_ME_FANSPEED_LOSS_C, true);
                    // ID11 FanSpeed_LOSS_C
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 2, SIG_BAC_ME_FANSPEED_LOSS_C);
                }
                else if (group.FanSpeed == 3)
                {
                    // ID9 FanSpeed_LOSS_S
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 2, SIG_BAC_ME_FANSPEED_LOSS_S, SIG_BAC_ME_FANSPEED_IC_C, true);
                    // ID11 FanSpeed_LOSS_C
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 2, SIG_BAC_ME_FANSPEED_LOSS_C);
                }
                else if (group.FanSpeed == 2)
                {
                    // ID9 FanSpeed_LOSS_S
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 2, SIG_BAC_ME_FANSPEED_LOSS_S, 7, true);
                    // ID11 FanSpeed_LOSS_C
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 2, SIG_BAC_ME_FANSPEED_LOSS_C);
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                // ID4  MODE_ATH_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 1, SIG_BAC_ME_MODE_ATH_S, 2, true);

                // ID7  MODE_ATH_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 1, SIG_BAC_ME_MODE_ATH_C);

                // ID15 Setpoint_ATH_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 4, SIG_BAC_ME_SETPOINT_ATH_S);

                // ID17 Setpoint_ATH_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 4, SIG_BAC_ME_SETPOINT_ATH_C);

                // ID18 Temperature Ambient
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 5, SIG_BAC_ME_AMB_TEMP_S);
            }

            //ID21 OPERATION_TIMEx100
            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 8, SIG_BAC_ME_OP_TIME_x100_S);

            //ID22 OPERATION_TIME%100
            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 48, SIG_BAC_ME_OP_TIME_d100_S);

            // ID23 Error_Status_S
            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 9, SIG_BAC_ME_ERR_STATUS_S);

            //ID24 ERROR_CODE_S
            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 10, SIG_BAC_ME_ERR_CODE_S);

            // ID25 Error Reset C
            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 11, SIG_BAC_ME_ERR_RESET_C);

            // ID26 MODEL_S
            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 12, SIG_BAC_ME_MODEL_S, 9, true);

            // ID27 ALLOW_ONOFF_PANEL_S
            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 13, SIG_BAC_ME_ALLOW_ONOFF_PANEL_S);

            // ID28 ALLOW_ONOFF_PANEL_C
            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 13, SIG_BAC_ME_ALLOW_ONOFF_PANEL_C);

            // ID29 ALLOW_MODE_PANEL_S
            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 14, SIG_BAC_ME_ALLOW_MODE_PANEL_S);

            // ID30 ALLOW_MODE_PANEL_C
            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 14, SIG_BAC_ME_ALLOW_MODE_PANEL_C);

            // Same type rule as the BACnet half: LC groups get no setpoint-panel pair.
            if (group.Type != MEGroupType.LC)
            {
                // ID31 ALLOW_SETPOINT_PANEL_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 15, SIG_BAC_ME_ALLOW_SETPOINT_PANEL_S);

                // ID32 ALLOW_SETPOINT_PANEL_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 15, SIG_BAC_ME_ALLOW_SETPOINT_PANEL_C);
            }

            // Filter-reset and fan-speed panel pairs follow exactly the same conditions as in the
            // BACnet half.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                // ID33 ALLOW_FILTRESET_PANEL_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 16, SIG_BAC_ME_ALLOW_FILTERRESET_PANEL_S);

                // ID34 ALLOW_FILTRESET_PANEL_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 16, SIG_BAC_ME_ALLOW_FILTERRESET_PANEL_C);

                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL)
                    {
                        // ID35 ALLOW_FANSPEED_PANEL_S
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 18, SIG_BAC_ME_ALLOW_FANSPEED_PANEL_S);

                        // ID36 ALLOW_FANSPEED_PANEL_C
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 18, SIG_BAC_ME_ALLOW_FANSPEED_PANEL_C);
                    }
                }
            }

            if (group.Type == MEGroupType.IC)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL)
                    {
                        // ID37 ALLOW_VANES_PANEL_S
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 17, SIG_BAC_ME_ALLOW_VANES_PANEL_S);

                        // ID38 ALLOW_VANES_PANEL_C
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 17, SIG_BAC_ME_ALLOW_VANES_PANEL_C);
                    }
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (compatibility == CompatibilityMode.NEW_MODEL)
                    {
                        // ID39 ALLOW_TIMER_PANEL_S
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 19, SIG_BAC_ME_ALLOW_TIMER_PANEL_S);

                        // ID40 ALLOW_TIMER_PANEL_C
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 19, SIG_BAC_ME_ALLOW_TIMER_PANEL_C);
                    }
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    // ID41 SetbackControl_S
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 20, SIG_BAC_ME_SETBACK_CONTROL_S);

                    // ID42 SetbackControl_C
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 20, SIG_BAC_ME_SETBACK_CONTROL_C);
                }
            }

            // External signal indexes 21 to 26 are used in status and command pairs, each pair
            // sharing one index.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // ID43 Min_Cool_Setpoint_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 21, SIG_BAC_ME_MIN_COOL_SETPOPINT_S);

                // ID44 Min_Cool_Setpoint_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 21, SIG_BAC_ME_MIN_COOL_SETPOPINT_C);

                // ID45 Max_Cool_Setpoint_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 22, SIG_BAC_ME_MAX_COOL_SETPOPINT_S);

                // ID46 AMax_Cool_Setpoint_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 22, SIG_BAC_ME_MAX_COOL_SETPOPINT_C);

                // ID47 Min_Heat_Setpoint_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 23, SIG_BAC_ME_MIN_HEAT_SETPOPINT_S);

                // ID48 Min_Heat_Setpoint_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 23, SIG_BAC_ME_MIN_HEAT_SETPOPINT_C);

                // ID49 Max_Heat_Setpoint_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 24, SIG_BAC_ME_MAX_HEAT_SETPOPINT_S);

                // ID50 Max_Heat_Setpoint_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 24, SIG_BAC_ME_MAX_HEAT_SETPOPINT_C);

                // ID51 Min_Auto_Setpoint_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 25, SIG_BAC_ME_MIN_AUTO_SETPOPINT_S);

                // ID52 Min_Auto_Setpoint_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 25, SIG_BAC_ME_MIN_AUTO_SETPOPINT_C);

                // ID53 Max_Auto_Setpoint_S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 26, SIG_BAC_ME_MAX_AUTO_SETPOPINT_S);

                // ID54 Max_Auto_Setpoint_C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 26, SIG_BAC_ME_MAX_AUTO_SETPOPINT_C);
            }

            // Dual-setpoint external indexes 27 to 31 are shared with the BU, WH and CEH block
            // below; the group type decides which block is created.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (group.DualSetPoint)
                    {
                        if (compatibility == CompatibilityMode.NEW_MODEL)
                        {
                            //ID55 Cool_dry_Auto_Setpoint_S
                            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 27, SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_S);

                            // ID56 Cool_dry_Auto_Setpoint_C
                            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 27, SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_C);

                            //ID59 AUTO_HEAT_LOWER_DUAL_SETPOINT_S
                            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 28, SIG_BAC_ME_AUTO_HEAT_LOWER_DUAL_SETPOINT_S);

                            // ID60 AUTO_HEAT_LOWER_DUAL_SETPOINT_C
                            this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 28, SIG_BAC_ME_AUTO_HEAT_LOWER_DUAL_SETPOINT_C);
                        }

                        //ID63 AUTOSINGLE_SETPOINT_S
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 29, SIG_BAC_ME_AUTOSINGLE_SETPOINT_S);

                        // ID64 AUTOSINGLE_SETPOINT_C
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 29, SIG_BAC_ME_AUTOSINGLE_SETPOINT_C);

                        //ID67 SETBACK_UPPER_SETPOINT_S
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 30, SIG_BAC_ME_SETBACK_UPPER_SETPOINT_S);

                        // ID68 SETBACK_UPPER_SETPOINT_C
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 30, SIG_BAC_ME_SETBACK_UPPER_SETPOINT_C);

                        //ID69 SETBACK_LOWER_SETPOINT_S
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 31, SIG_BAC_ME_SETBACK_LOWER_SETPOINT_S);

                        // ID70 SETBACK_LOWER_SETPOINT_C
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 31, SIG_BAC_ME_SETBACK_LOWER_SETPOINT_C);
                    }
                }
            }

            // Same ATW order as the BACnet half, with indexes 27 to 31 in pairs.
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (group.DualSetPoint)
                    {
                        //ID57 HEATING_ATW_HWHPSETPOINT_S
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 27, SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_S);
                        // ID58 HEATING_ATW_HWHPSETPOINT_C
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 27, SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_C);

                        //ID61 HEATING_ECO_SETPOINT_S
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 28, SIG_BAC_ME_HEATING_ECO_SETPOINT_S);
                        // ID62 HEATING_ECO_SETPOINT_C
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 28, SIG_BAC_ME_HEATING_ECO_SETPOINT_C);

                        //ID65 HOTWATER_SETPOINT_S
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 29, SIG_BAC_ME_HOTWATER_SETPOINT_S);
                        // ID66 HOTWATER_SETPOINT_C
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 29, SIG_BAC_ME_HOTWATER_SETPOINT_C);

                        //ID71 ANTIFREEZE_SETPOINT_S
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 30, SIG_BAC_ME_ANTIFREEZE_SETPOINT_S);
                        // ID72 ANTIFREEZE_SETPOINT_C
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 30, SIG_BAC_ME_ANTIFREEZE_SETPOINT_C);

                        //ID73 COOLING_SETPOINT_S
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 31, SIG_BAC_ME_COOLING_SETPOINT_S);
                        // ID74 COOLING_SETPOINT_C
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, false, 31, SIG_BAC_ME_COOLING_SETPOINT_C);
                    }
                }
            }

            // Humidity, brightness and occupancy use external indexes 32, 33 and 34.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                {
                    if (group.Urc)
                    {
                        //ID75 Relative Room Humidity
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 32, SIG_BAC_ME_ROOM_HUMIDITY_S);
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 33, SIG_BAC_ME_BRIGHTNESS_S);
                        this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 34, SIG_BAC_ME_OCCUPANCY_S);
                    }
                }
            }
            // Outdoor temperature uses external index 35, under the same AE_200 condition as the
            // BACnet half.
            if (group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.AE_200)
                {
                    // ID78 Outdoor Temperature S
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 35, SIG_BAC_ME_OUTDOOR_TEMP_S);
                }
            }

            // Filter status and filter reset use external indexes 36 and 37.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU || group.Type == MEGroupType.LC)
            {
                //ID79 Filter Status S
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 36, SIG_BAC_ME_FILTER_STATUS_S);

                //ID80 Filter Reset C
                this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, 37, SIG_BAC_ME_DIRTY_FILTER_RESET_S);
            }

            if (this.mExternal.ConsumptionFunc.Enabled)
            {
                // In this half, KWH changes only the argument before the final true: 14 for KWH,
                // otherwise -1.
                int prefix = this.mExternal.ConsumptionFunc.Units == Common_classes.Models.Consumption.MeterUnits.KWH ? SIG_BAC_ME_SETPOINT_IC_S : -1;
                // Signal indexes come from constant values: 54, 51 and 57 in the general mode; 52,
                // 49, 55, 53, 50 and 56 in the heat and cool mode.
                if (this.mExternal.ConsumptionFunc.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, SIG_BAC_ME_MAX_AUTO_SETPOPINT_C, SIG_BAC_ME_CONS_YESTERDAY, prefix, true);

                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, SIG_BAC_ME_MIN_AUTO_SETPOPINT_S, SIG_BAC_ME_CONS_TODAY, prefix, true);

                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_S, SIG_BAC_ME_CONS_TOTAL, prefix, true);
                }
                else
                {
                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, SIG_BAC_ME_MIN_AUTO_SETPOPINT_C, SIG_BAC_ME_CONS_YESTERDAY_HEAT, prefix, true);

                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, SIG_BAC_ME_MAX_HEAT_SETPOPINT_S, SIG_BAC_ME_CONS_TODAY_HEAT, prefix, true);

                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_S, SIG_BAC_ME_CONS_TOTAL_HEAT, prefix, true);

                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, SIG_BAC_ME_MAX_AUTO_SETPOPINT_S, SIG_BAC_ME_CONS_YESTERDAY_COOL, prefix, true);

                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, SIG_BAC_ME_MAX_HEAT_SETPOPINT_C, SIG_BAC_ME_CONS_TODAY_COOL, prefix, true);

                    this.mExternal.CreateMEObject(configOffset, configOffset++, group.Idx, g50Index, false, true, true, SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_C, SIG_BAC_ME_CONS_TOTAL_COOL, prefix, true);
                }
            }
        }

        /// <summary>
        /// Creates a BACnet object with the given parameters
        /// </summary>
        /// <param name="g50Index">Index of the g50 unit </param>
        /// <param name="unitIdx">Unit index of the error signal</param>
        /// <param name="idxSignal">SignalSpecIndex that identifies the signal</param>
        /// <param name="cfgID">Config identifier of the configuration</param>
        /// <param name="type">BacNET type of the object</param>
        /// <param name="enabled">Force to be enabled</param>
        /// <param name="units">Units for the BACnet object general properties</param>
        /// <param name="stateIndex">Index of the state text. Always set to -1 in edge and extreme</param>
        /// <param name="isVirtual">If the object is Virtual or not</param>
        /// <param name="isGeneral">If the object is general or not</param>
        /// <param name="isIndoor">If the unit is an indoor unit or not</param>
        /// <param name="conversionID">Identifier of the conversion of the object</param>
        /// <param name="conversionInverted">If the conversion is inverted or not</param>
        private void CreateMEBACnetObject(int g50Index, int unitIdx, int idxSignal, int cfgID, BacnetType type, bool enabled, int units, int stateIndex, bool isVirtual, bool isGeneral, bool isIndoor, int conversionID = -1, bool conversionInverted = false)
        {
            // Unit overload. The store key uses the unit index on the indoor or outdoor side
            // depending on isIndoor, the same split as StoreUserAddress and GetBACInstanceFromMe.
            // GetActiveFromUnit receives the default enabled flag and returns the Active state the
            // object is created with.
            bool activeFromStoredHvac = this.AddressesStorer.GetActiveFromUnit(enabled, idxSignal, isIndoor ? unitIdx : -1, isIndoor? -1 : unitIdx, g50Index);
            // The name and the instance get group -1 with the unit index, so both take their unit
            // branches. GetAllowedValues receives the unit index in both its group and unit slots,
            // which gives the unit error-range text.
            this.mInternal.CreateBacNetObject(this.GetBACNameFromIndex(g50Index, idxSignal, -1, unitIdx, isIndoor), type, activeFromStoredHvac, units, stateIndex, -1, -1, cfgID, cfgID, isVirtual, true, this.GetBACInstanceFromMe(g50Index, idxSignal, -1, unitIdx, isIndoor), -1, isGeneral, this.GetAllowedValues(g50Index, idxSignal, unitIdx, unitIdx), conversionID, conversionInverted);
        }

        private void CreateMEBACnetObject(int g50Index, int groupIdx, int idxSignal, int cfgID, BacnetType type, bool enabled, int units, int stateIndex, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // Group and general overload: the group index goes in the group slot, and there is no
            // unit.
            bool activeFromStoredHvac = this.AddressesStorer.GetActiveFromUnit(enabled, idxSignal, groupIdx, -1, g50Index);
            // General signals arrive with groupIdx -1, which sends the name, instance and allowed
            // values to their ALL_* tables.
            this.mInternal.CreateBacNetObject(this.GetBACNameFromIndex(g50Index, idxSignal, groupIdx), type, activeFromStoredHvac, units, stateIndex, -1, -1, cfgID, cfgID, isVirtual, true, this.GetBACInstanceFromMe(g50Index, idxSignal, groupIdx), -1, isGeneral, this.GetAllowedValues(g50Index, idxSignal, groupIdx), conversionID, conversionInverted);
        }

        /// <summary>
        /// Generates a consistent BACnet instance that can be related to the ME signals given a pair of values
        /// </summary>
        /// <param name="g50Index">G50 value index</param>
        /// <param name="signalSpecIndex">Depending on this value and the unitSignal or group the signal identifier differs</param>
        /// <param name="groupIndex">Index for the group, -1 for general signals in controller, -2</param>
        /// <param name="unitSignal">Index for the unit signal, -2, -1 otherwise</param>
        /// <returns>Integer with the consistent identifier calculate it</returns>
        private int GetBACInstanceFromMe(int g50Index, int signalSpecIndex, int groupIndex, int unitSignal = -1, bool isIndoor = false)
        {
            // CUSTOM mode returns a stored user address for this key when one exists. Otherwise
            // the instance is controller × 8000 plus an offset: idx for general signals, 15000 +
            // unit for unit error signals, and (group + 1) × 100 + idx for group signals.
            int idx;
            // groupIdx and unitIdx rebuild the store key. Group signals use the group; indoor
            // units put the unit in the group slot; outdoor units put it in the unit slot.
            int groupIdx = unitSignal == -1? groupIndex : isIndoor? unitSignal : -1;
            int unitIdx = unitSignal == -1? -1 : isIndoor ? -1 : unitSignal;
            // FIXED mode does not read the store, even when it holds entries.
            if (mInternal.InstanceMode == BacInstanceMode.CUSTOM && this.AddressesStorer.Contains(signalSpecIndex, groupIdx, unitIdx, g50Index, true))
            {
                // The stored address is converted to an int before it is returned.
                return System.Convert.ToInt32(this.AddressesStorer.GetAddress(signalSpecIndex, groupIdx, unitIdx, g50Index, true));
            }
            if (groupIndex == -1 && unitSignal == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_ME_ALL_COMM_ERR:
                        idx = 0;
                        break;

                    case SIG_BAC_ME_ALL_RESET_ERR:
                        idx = 0;
                        break;

                    case SIG_BAC_ME_ALL_ON_OFF:
                        idx = 1;
                        break;

                    case SIG_BAC_ME_ALL_MODE_IC:
                        idx = 0;
                        break;

                    case SIG_BAC_ME_ALL_MODE_LOSSNAY:
                        idx = 1;
                        break;

                    case SIG_BAC_ME_ALL_FANSPEED_IC:
                        idx = 2;
                        break;

                    case SIG_BAC_ME_ALL_FANSPEED_LOSSNAY:
                        idx = 3;
                        break;

                    case SIG_BAC_ME_ALL_VANE_POS:
                        idx = 4;
                        break;

                    case SIG_BAC_ME_ALL_SETPOINT:
                        idx = 0;
                        break;

                    default:
                        idx = 0;
                        break;
                }
                // Example: controller 1, SIG_BAC_ME_ALL_FANSPEED_IC gives 8000 + 2 = 8002. Equal
                // idx values in this table fall on signals of different BACnet types; for example,
                // the BI communication error and the BO reset both use 0.
                return g50Index * 8000 + idx;
            }
            else if (unitSignal != -1)
            {
                // Examples: controller 0, outdoor unit 57 gives 15057; controller 1, indoor unit 3
                // gives 8000 + 3 + 15000 = 23003.
                return g50Index * 8000 + unitSignal + 15000;
            }
            else
            {
                // Group idx values are numbered separately for each BACnet type that
                // CreateSignalsWithParams creates. Equal values therefore belong to different
                // types; for example, ONOFF_S is a BI and ONOFF_C a BO, and both use 0.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_ME_ONOFF_S:
                        idx = 0;
                        break;

                    case SIG_BAC_ME_ONOFF_C:
                        idx = 0;
                        break;

                    case SIG_BAC_ME_MODE_IC_S:
                        idx = 0;
                        break;

                    case SIG_BAC_ME_MODE_LOSS_S:
                        idx = 1;
                        break;

                    case SIG_BAC_ME_MODE_ATH_S:
                        idx = 2;
                        break;

                    case SIG_BAC_ME_MODE_IC_C:
                        idx = 0;
                        break;

                    case SIG_BAC_ME_MODE_LOSS_C:
                        idx = 1;
                        break;

                    case SIG_BAC_ME_MODE_ATH_C:
                        idx = 2;
                        break;

                    case SIG_BAC_ME_FANSPEED_IC_S:
                        idx = 3;
                        break;

                    case SIG_BAC_ME_FANSPEED_LOSS_S:
                        idx = 4;
                        break;

                    case SIG_BAC_ME_FANSPEED_IC_C:
                        idx = 3;
                        break;

                    case SIG_BAC_ME_FANSPEED_LOSS_C:
                        idx = 4;
                        break;

                    case SIG_BAC_ME_VANES_IC_S:
                        idx = 5;
                        break;

                    case SIG_BAC_ME_VANES_IC_C:
                        idx = 5;
                        break;

                    case SIG_BAC_ME_SETPOINT_IC_S:
                        idx = 0;
                        break;

                    case SIG_BAC_ME_SETPOINT_ATH_S:
                        idx = 1;
                        break;

                    case SIG_BAC_ME_SETPOINT_IC_C:
                        idx = 0;
                        break;

                    case SIG_BAC_ME_SETPOINT_ATH_C:
                        idx = 1;
                        break;

                    case SIG_BAC_ME_AMB_TEMP_S:
                        idx = 2;
                        break;

                    case SIG_BAC_ME_OP_STATUS_S:
                        idx = 6;
                        break;

                    case SIG_BAC_ME_OP_STATUS_C:
                        idx = 6;
                        break;

                    case SIG_BAC_ME_OP_TIME_x100_S:
                        idx = 3;
                        break;

                    case SIG_BAC_ME_OP_TIME_d100_S:
                        idx = 4;
                        break;

                    case SIG_BAC_ME_ERR_STATUS_S:
                        idx = 1;
                        break;

                    case SIG_BAC_ME_ERR_CODE_S:
                        idx = 5;
                        break;

                    case SIG_BAC_ME_ERR_RESET_C:
                        idx = 1;
                        break;

                    case SIG_BAC_ME_MODEL_S:
                        idx = 7;
                        break;

                    case SIG_BAC_ME_ALLOW_ONOFF_PANEL_S:
                        idx = 2;
                        break;

                    case SIG_BAC_ME_ALLOW_ONOFF_PANEL_C:
                        idx = 2;
                        break;

                    case SIG_BAC_ME_ALLOW_MODE_PANEL_S:
                        idx = 3;
                        break;

                    case SIG_BAC_ME_ALLOW_MODE_PANEL_C:
                        idx = 3;
                        break;

                    case SIG_BAC_ME_ALLOW_SETPOINT_PANEL_S:
                        idx = 4;
                        break;

                    case SIG_BAC_ME_ALLOW_SETPOINT_PANEL_C:
                        idx = 4;
                        break;

                    case SIG_BAC_ME_ALLOW_FILTERRESET_PANEL_S:
                        idx = 5;
                        break;

                    case SIG_BAC_ME_ALLOW_FILTERRESET_PANEL_C:
                        idx = 5;
                        break;

                    case SIG_BAC_ME_ALLOW_FANSPEED_PANEL_S:
                        idx = 6;
                        break;

                    case SIG_BAC_ME_ALLOW_FANSPEED_PANEL_C:
                        idx = 6;
                        break;

                    case SIG_BAC_ME_ALLOW_VANES_PANEL_S:
                        idx = 7;
                        break;

                    case SIG_BAC_ME_ALLOW_VANES_PANEL_C:
                        idx = 7;
                        break;

                    case SIG_BAC_ME_ALLOW_TIMER_PANEL_S:
                        idx = 8;
                        break;

                    case SIG_BAC_ME_ALLOW_TIMER_PANEL_C:
                        idx = 8;
                        break;

                    case SIG_BAC_ME_SETBACK_CONTROL_S:
                        idx = 9;
                        break;

                    case SIG_BAC_ME_SETBACK_CONTROL_C:
                        idx = 9;
                        break;

                    case SIG_BAC_ME_MIN_COOL_SETPOPINT_S:
                        idx = 6;
                        break;

                    case SIG_BAC_ME_MIN_COOL_SETPOPINT_C:
                        idx = 2;
                        break;

                    case SIG_BAC_ME_MAX_COOL_SETPOPINT_S:
                        idx = 7;
                        break;

                    case SIG_BAC_ME_MAX_COOL_SETPOPINT_C:
                        idx = 3;
                        break;

                    case SIG_BAC_ME_MIN_HEAT_SETPOPINT_S:
                        idx = 8;
                        break;

                    case SIG_BAC_ME_MIN_HEAT_SETPOPINT_C:
                        idx = 4;
                        break;

                    case SIG_BAC_ME_MAX_HEAT_SETPOPINT_S:
                        idx = 9;
                        break;

                    case SIG_BAC_ME_MAX_HEAT_SETPOPINT_C:
                        idx = 5;
                        break;

                    case SIG_BAC_ME_MIN_AUTO_SETPOPINT_S:
                        idx = 10;
                        break;

                    case SIG_BAC_ME_MIN_AUTO_SETPOPINT_C:
                        idx = 6;
                        break;

                    case SIG_BAC_ME_MAX_AUTO_SETPOPINT_S:
                        idx = 11;
                        break;

                    case SIG_BAC_ME_MAX_AUTO_SETPOPINT_C:
                        idx = 7;
                        break;

                    case SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_S:
                        idx = 12;
                        break;

                    case SIG_BAC_ME_COOL_DRY_AUTO_UPPER_DUAL_SETPOINT_C:
                        idx = 8;
                        break;

                    case SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_S:
                        idx = 13;
                        break;

                    case SIG_BAC_ME_HEATING_ATW_HWHPSETPOINT_C:
                        idx = 9;
                        break;

                    case SIG_BAC_ME_AUTO_HEAT_LOWER_DUAL_SETPOINT_S:
                        idx = 14;
                        break;

                    case SIG_BAC_ME_AUTO_HEAT_LOWER_DUAL_SETPOINT_C:
                        idx = 10;
                        break;

                    case SIG_BAC_ME_HEATING_ECO_SETPOINT_S:
                        idx = 15;
                        break;

                    case SIG_BAC_ME_HEATING_ECO_SETPOINT_C:
                        idx = 11;
                        break;

                    case SIG_BAC_ME_AUTOSINGLE_SETPOINT_S:
                        idx = 16;
                        break;

                    case SIG_BAC_ME_AUTOSINGLE_SETPOINT_C:
                        idx = 12;
                        break;

                    case SIG_BAC_ME_HOTWATER_SETPOINT_S:
                        idx = 17;
                        break;

                    case SIG_BAC_ME_HOTWATER_SETPOINT_C:
                        idx = 13;
                        break;

                    case SIG_BAC_ME_SETBACK_UPPER_SETPOINT_S:
                        idx = 18;
                        break;

                    case SIG_BAC_ME_SETBACK_UPPER_SETPOINT_C:
                        idx = 14;
                        break;

                    case SIG_BAC_ME_SETBACK_LOWER_SETPOINT_S:
                        idx = 19;
                        break;

                    case SIG_BAC_ME_SETBACK_LOWER_SETPOINT_C:
                        idx = 15;
                        break;

                    case SIG_BAC_ME_ANTIFREEZE_SETPOINT_S:
                        idx = 20;
                        break;

                    case SIG_BAC_ME_ANTIFREEZE_SETPOINT_C:
                        idx = 16;
                        break;

                    case SIG_BAC_ME_COOLING_SETPOINT_S:
                        idx = 21;
                        break;

                    case SIG_BAC_ME_COOLING_SETPOINT_C:
                        idx = 17;
                        break;

                    case SIG_BAC_ME_ROOM_HUMIDITY_S:
                        idx = 22;
                        break;

                    case SIG_BAC_ME_BRIGHTNESS_S:
                        idx = 10;
                        break;

                    case SIG_BAC_ME_OCCUPANCY_S:
                        idx = 11;
                        break;

                    case SIG_BAC_ME_OUTDOOR_TEMP_S:
                        idx = 23;
                        break;

                    case SIG_BAC_ME_FILTER_STATUS_S:
                        idx = 12;
                        break;

                    case SIG_BAC_ME_DIRTY_FILTER_RESET_S:
                        idx = 10;
                        break;

                    case SIG_BAC_ME_CONS_YESTERDAY:
                        idx = 24;
                        break;

                    case SIG_BAC_ME_CONS_TODAY:
                        idx = 25;
                        break;

                    case SIG_BAC_ME_CONS_TOTAL:
                        idx = 26;
                        break;

                    case SIG_BAC_ME_CONS_YESTERDAY_HEAT:
                        idx = 27;
                        break;

                    case SIG_BAC_ME_CONS_TODAY_HEAT:
                        idx = 28;
                        break;

                    case SIG_BAC_ME_CONS_TOTAL_HEAT:
                        idx = 29;
                        break;

                    case SIG_BAC_ME_CONS_YESTERDAY_COOL:
                        idx = 30;
                        break;

                    case SIG_BAC_ME_CONS_TODAY_COOL:
                        idx = 31;
                        break;

                    case SIG_BAC_ME_CONS_TOTAL_COOL:
                        idx = 32;
                        break;

                    default:
                        idx = 0;
                        break;
                }

                // Example: controller 0, group 2, SIG_BAC_ME_FANSPEED_IC_S gives 3 × 100 + 3 =
                // 303. idx values reach at most 32, so each group stays inside its own block of
                // 100.
                return g50Index * 8000 + (groupIndex + 1) * 100 + idx;
            }
        }

        #endregion protocol_forms

        /// <summary>
        /// Returns a list of index of the visible columns from the complete list of columns for the DGV
        /// </summary>
        /// <returns>List of indexes of visible columns</returns>
        public override List<int> GetListVisibleCols()
        {
            // Internal visible columns are collected with offset 0, then external ones with offset
            // mInternal.ColumnsCount, so the indexes address the combined grid.
            List<int> visibleCols = new List<int>();
            int totalCols = 0;
            // totalCols is passed by value, so the offset is advanced here rather than inside the
            // call.
            this.mInternal.GetVisibleColumns(visibleCols, totalCols);
            totalCols += this.mInternal.ColumnsCount;
            this.mExternal.GetVisibleColumns(visibleCols, totalCols);

            return visibleCols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> result = new List<DataGridViewColumn>();

            // Headers are added under the same ConversionsEnabled test that
            // PopulateSignalsGridView uses for the cells.
            if (this.ConversionsEnabled())
            {
                result.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return result;
        }

        /// <summary>
        /// Checks if the selected column can be multiselected
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowMultiChange = true;
            // Internal columns ask mInternal. Columns in the external range ask mExternal with the
            // index as received. Any later column allows multi-change.
            if (columnIndex < this.mInternal.ColumnsCount)
            {
                allowMultiChange = this.mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < this.mInternal.ColumnsCount + this.mExternal.ColumnsCount)
            {
                allowMultiChange = this.mExternal.CheckColumnMultiselect(columnIndex);
            }

            return allowMultiChange;
        }

        /// <summary>
        /// Canculates if an object is enabled both for internal and external protocols returning true or false
        /// </summary>
        /// <param name="objectId">Row number of the object in the datagridview</param>
        public override bool IsEnabledObject(int objectId)
        {
            // Only the external device state is checked. The BACnet Active flag is not considered.
            if (this.mExternal.IsEnabledDevice(this.mExternal.MeObjects[objectId]))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if the proper value is selected in a MULTIINPUT column (copy function)
        /// </summary>
        /// <param name="firstRowIndex">The first row index where the copy has been done</param>
        /// <param name="rowIndex">The row index of the value to be copied</param>
        /// <param name="columnIndex">The column index of the value to be copied</param>
        /// <param name="value">The value to be compared</param>
        /// <returns>True if the value allows the copy, false if the paste operation should be aborted</returns>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the internal protocol validates a pasted value. Any column it accepts is
            // accepted here.
            if (!this.mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, false, false))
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

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // The new IP and DHCP flag go to the internal protocol, and the method reports true.
            this.mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        public void InitializeConversions()
        {
            // Clears and rebuilds the three conversion lists. The first argument of each operation
            // and remapping is its position in its list, matching the trailing numbers. The signal
            // constants serve only as those numbers.
            this.mOperations.Clear();
            this.mFilters.Clear();
            this.mRemappings.Clear();

            //Operations------------------------------------
            //Generic Operations
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_ONOFF_S, Enums.ConversionType.LUT_REMAP, 0, 0, 0, 0)); // 0
            // Operations 0 to 13 are LUT_REMAP entries whose third argument equals their own ID.
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_ONOFF_C, Enums.ConversionType.LUT_REMAP, 1, 0, 0, 0)); // 1
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_MODE_IC_S, Enums.ConversionType.LUT_REMAP, 2, 0, 0, 0)); // 2
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_MODE_LOSS_S, Enums.ConversionType.LUT_REMAP, 3, 0, 0, 0)); // 3
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_MODE_ATH_S, Enums.ConversionType.LUT_REMAP, 4, 0, 0, 0)); // 4
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_MODE_IC_C, Enums.ConversionType.LUT_REMAP, 5, 0, 0, 0)); // 5
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_MODE_LOSS_C, Enums.ConversionType.LUT_REMAP, 6, 0, 0, 0)); // 6
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_MODE_ATH_C, Enums.ConversionType.LUT_REMAP, 7, 0, 0, 0)); // 7
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_FANSPEED_IC_S, Enums.ConversionType.LUT_REMAP, 8, 0, 0, 0)); // 8
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_FANSPEED_LOSS_S, Enums.ConversionType.LUT_REMAP, 9, 0, 0, 0)); // 9
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_FANSPEED_IC_C, Enums.ConversionType.LUT_REMAP, 10, 0, 0, 0)); // 10
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_FANSPEED_LOSS_C, Enums.ConversionType.LUT_REMAP, 11, 0, 0, 0)); // 11
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_VANES_IC_S, Enums.ConversionType.LUT_REMAP, 12, 0, 0, 0)); // 12
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_VANES_IC_C, Enums.ConversionType.LUT_REMAP, 13, 0, 0, 0)); // 13
            // Operation 14 is ARITH with 3 and 1. Operation 15 uses -3 and 1, the first argument
            // with the opposite sign.
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_SETPOINT_IC_S, Enums.ConversionType.ARITH, 3, 1, 0, 0)); // 14

            //BACnet Only Operations
            this.mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_ME_SETPOINT_ATH_S, Enums.ConversionType.ARITH, -3, 1, 0, 0)); // 15

            //Remappings------------------------------------
            float[] mappings;
            // Each remapping gives its ID, the number of pairs, two zeros, then two arrays of that
            // length. Entry k of the first array pairs with entry k of the second; for example,
            // remapping 7 pairs 0 with 1 and 1 with 4. The count must match the array length.
            float[] values;
            //Mode IC (all groups)
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(0, 6, 0, 0, new float[] { 0, 1, 2, 3, 4, 5 }, new float[] { 1, 4, 3, 2, 0, 7 })); // 0

            //Mode Lossnay and operational status
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(1, 3, 0, 0, new float[] { 0, 1, 2 }, new float[] { 0, 1, 2 })); // 1

            //Fan speed IC and Mode ATH
            mappings = new float[] { 0, 1, 2, 3, 4 };
            values = new float[] { 0, 1, 2, 3, 4 };
            // Remapping 2 pairs each of 0 to 4 with itself. CreateSignalsWithParams passes its ID
            // to the four-speed IC fan and the ATH mode objects.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(2, 5, 0, 0, mappings, values)); // 2

            //Fan speed Lossnay (all groups)
            mappings = new float[] { 0, 1, 2, 3 };
            values = new float[] { 1, 2, 3, 4 };
            // Remapping 3 shifts each value by one: 0 to 3 pair with 1 to 4.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(3, 4, 0, 0, mappings, values)); // 3

            //Vane position (all groups)
            mappings = new float[] { 0, 1, 2, 3, 4, 5, 6 };
            values = new float[] { 0, 1, 2, 3, 4, 5, 6 };
            // Remapping 4 is an identity over seven values. The general vane-position object uses
            // it.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(4, 7, 0, 0, mappings, values)); // 4

            //Mode IC status
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(5, 10, 0, 0, new float[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, new float[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 })); // 5

            //Mode IC command
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(6, 6, 0, 0, new float[] { 0, 1, 2, 3, 4, 5 }, new float[] { 0, 1, 2, 3, 4, 7 })); // 6

            //Fan speed Lossnay with 2 speeds
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(7, 2, 0, 0, new float[] { 0, 1 }, new float[] { 1, 4 })); // 7

            //Vanes
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(8, 7, 0, 0, new float[] { 0, 1, 2, 3, 4, 5, 6 }, new float[] { 0, 1, 2, 3, 4, 5, 6 })); // 8

            //Model
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(9, 23, 0, 0, new float[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22 }, new float[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22 })); // 9

            //Fan speed Lossnay with 3 speeds
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(10, 3, 0, 0, new float[] { 0, 1, 2 }, new float[] { 1, 3, 4 })); // 10

            //Fan speed Lossnay with 4 speeds
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(11, 4, 0, 0, new float[] { 0, 1, 2, 3 }, new float[] { 1, 2, 3, 4 })); // 11

            //Fan speed IC with 3 speeds
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(12, 4, 0, 0, new float[] { 0, 1, 2, 3 }, new float[] { 0, 1, 3, 4 })); // 12

            //Fan speed IC with 2 speeds
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(13, 3, 0, 0, new float[] { 0, 1, 2 }, new float[] { 0, 1, 4 })); // 13
        }

        internal override bool GetEnabledResetConsumptions()
        {
            // The consumption reset is offered only when consumption is enabled and its restart
            // option is set.
            return this.mExternal.ConsumptionFunc.Enabled && this.mExternal.ConsumptionFunc.EnableRestartConsumption;
        }

        #region HTML_FORM

        public override bool HasGatewayImage => true;

        public override bool HasModelSelector => true;

        public override bool HasGatewayInformation => true;

        public override bool HasSupportedLicenses => true;

        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;

        public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The license list for the RT_AIR platform comes from the external protocol.
            return this.mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // Fixed list, the same whether or not isDualTemplate is set.
            return new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770MITXXSO000", "IN770MIT00SO000", "IN770MIT00MO000" };
        }

        internal static string GetLicenseString(string appLicense)
        {
            // Maps a numeric feature ID to its size label. Other numbers and non-numeric strings
            // are returned unchanged.
            if (int.TryParse(appLicense, out int resultValue))
            {
                switch (resultValue)
                {
                    case (int)ModgateFeatureID.S700XL:
                        return "Small";
                    case (int)ModgateFeatureID.S700XXL:
                        return "Medium";
                    case (int)ModgateFeatureID.S700S:
                        return "XXS";
                    default:
                        return appLicense;
                }
            }

            return appLicense;
        }

        #endregion HTML_FORM
    }
}
