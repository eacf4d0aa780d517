using ClosedXML.Excel;
using SelroTor;
using QuameTix.Enums;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.SM;
using QuameTix.Projects.Internal_BAC;
using QuameTix.Properties;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

namespace QuameTix.Projects
{
    /// <summary>
    /// Inherits members it does not declare, such as AddressesStorer, OemCodes, mFilters,
    /// mOperations, mRemappings, ActiveConversions, ActiveMappings, HideDisabledRows,
    /// GetInternalForm and GetExternalForm. It overrides the base hooks so that each one works on
    /// both parallel lists at once.
    /// </summary>
    public class JalvirixProjectBacnetSm : IntesisProject
    {
        #region Signals specification
        
        #region Global
        /// <summary>
        /// Broadcast signal indexes 0 to 7 number the eight objects
        /// CreateSignalsWithParamsBroadcast makes, in the order it makes them. They also key the
        /// broadcast branches of GetBACNameFromIndex, GetBACInstanceFromSMUnit and
        /// GetAllowedValues, so a new broadcast signal needs an entry in all four places and a
        /// larger count in GetSignalsToAddBroadcast.
        /// </summary>
        private const int SIG_BAC_SM_GLOBAL_ONOFF = 0;
        private const int SIG_BAC_SM_GLOBAL_MODE = 1;
        private const int SIG_BAC_SM_GLOBAL_FANSPEED = 2;
        private const int SIG_BAC_SM_GLOBAL_VANEPOS = 3;
        private const int SIG_BAC_SM_GLOBAL_SETPOINT = 4;
        private const int SIG_BAC_SM_GLOBAL_VENT = 5;
        private const int SIG_BAC_SM_GLOBAL_HOTWATER = 6;
        /// <summary>
        /// Index 7 is the last broadcast object and the only input among them. The other seven are
        /// BO, MO or AO objects, and this one is created as a BI.
        /// </summary>
        private const int SIG_BAC_SM_GLOBAL_OU_ADDR_ERR = 7;
        #endregion
        #region OU signals
        /// <summary>
        /// This is the only OU signal, and each outdoor unit in use gets one object with it. Its
        /// value 0 equals SIG_BAC_SM_GLOBAL_ONOFF and SIG_BAC_SM_ONOFF_S. CreateThisOUSignals
        /// passes SIG_BAC_SM_GLOBAL_ONOFF to the instance and allowed-values lookups, and with the
        /// OU flag set both resolve it as this index.
        /// </summary>
        private const int SIG_BAC_SM_OU_COMMERR = 0;
        #endregion
        #region Indoor Unit signals
        /// <summary>
        /// Unit signal indexes. Most come in _S/_C pairs, status first and command second. The
        /// value keys the unit branch of the name, instance-offset and allowed-values switches, and
        /// CreateSignalsWithParams picks the subset each unit type receives.
        /// </summary>
        private const int SIG_BAC_SM_ONOFF_S = 0;
        private const int SIG_BAC_SM_ONOFF_C = 1;
        /// <summary>
        /// There are four mode pairs because each unit family has its own allowed mode list in
        /// GetAllowedValues and its own state table: IU/AHU, HE, EHS/ERV+ and chiller.
        /// </summary>
        private const int SIG_BAC_SM_MODE_IUAHU_S = 2;
        private const int SIG_BAC_SM_MODE_HE_S = 3;
        private const int SIG_BAC_SM_MODE_EHSERVPLUS_S = 4;
        private const int SIG_BAC_SM_MODE_CHL_S = 5;
        private const int SIG_BAC_SM_MODE_IUAHU_C = 6;
        private const int SIG_BAC_SM_MODE_HE_C = 7;
        private const int SIG_BAC_SM_MODE_EHSERVPLUS_C = 8;
        private const int SIG_BAC_SM_MODE_CHL_C = 9;

        /// <summary>
        /// The setpoint pair is created for IU and AHU units, and for EHS units only when their
        /// temperature sensor is enabled. The same condition guards room temperature.
        /// </summary>
        private const int SIG_BAC_SM_SETPOINT_S = 10;
        private const int SIG_BAC_SM_SETPOINT_C = 11;
        private const int SIG_BAC_SM_FANSPEED_S = 12;
        private const int SIG_BAC_SM_FANSPEED_C = 13;
        private const int SIG_BAC_SM_AIRDIRECTIONUD_S = 14;
        private const int SIG_BAC_SM_AIRDIRECTIONUD_C = 15;
        private const int SIG_BAC_SM_ROOMTEMP = 16;

        /// <summary>
        /// Discharge setpoints are split by family and by cool or heat because each combination has
        /// its own range in GetAllowedValues. For example, cool is 8..18 ºC for an IU and 8..25 ºC
        /// for an AHU.
        /// </summary>
        private const int SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S = 17;
        private const int SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C = 18;
        private const int SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S = 19;
        private const int SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C = 20;
        private const int SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S = 21;
        private const int SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C = 22;
        private const int SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S = 23;
        private const int SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C = 24;

        private const int SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP = 25;
        /// <summary>
        /// Of the signals in this group, the error code, communication status, the restriction pair
        /// and the unit type are created for every unit type. The two slave-chiller signals exist
        /// only for chillers.
        /// </summary>
        private const int SIG_BAC_SM_UNITERRORCODE = 26;
        private const int SIG_BAC_SM_ERROR_SLAVE_CHILLER = 27;
        private const int SIG_BAC_SM_SLAVE_CHILLER_INERROR = 28;
        private const int SIG_BAC_SM_FILTERSIGN = 29;
        private const int SIG_BAC_SM_FILTERRESET = 30;
        private const int SIG_BAC_SM_COMMSTATUS = 31;
        private const int SIG_BAC_SM_RCRESTRICTION_S = 32;
        private const int SIG_BAC_SM_RCRESTRICTION_C = 33;
        private const int SIG_BAC_SM_BUZZERSOUND = 34;
        private const int SIG_BAC_SM_UNIT_TYPE = 35;

        /// <summary>
        /// Hot-water signals belong to HE, HT and EHS units. Setpoints and water-out setpoints have
        /// one variant per type because their ranges differ, and the water-out setpoint also has a
        /// chiller variant.
        /// </summary>
        private const int SIG_BAC_SM_HOTWATER_ONOFF_S = 36;
        private const int SIG_BAC_SM_HOTWATER_ONOFF_C = 37;
        private const int SIG_BAC_SM_HOTWATER_MODE_HEHT_S = 38;
        private const int SIG_BAC_SM_HOTWATER_MODE_EHS_S = 39;
        private const int SIG_BAC_SM_HOTWATER_MODE_HEHT_C = 40;
        private const int SIG_BAC_SM_HOTWATER_MODE_EHT_C = 41;
        private const int SIG_BAC_SM_HOTWATER_SETPOINT_HE_S = 42;
        private const int SIG_BAC_SM_HOTWATER_SETPOINT_HT_S = 43;
        private const int SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S = 44;
        private const int SIG_BAC_SM_HOTWATER_SETPOINT_HE_C = 45;
        private const int SIG_BAC_SM_HOTWATER_SETPOINT_HT_C = 46;
        private const int SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C = 47;

        private const int SIG_BAC_SM_HOTWATER_CURRTEMP = 48;
        private const int SIG_BAC_SM_WATERIN_TEMP = 49;
        private const int SIG_BAC_SM_WATEROUT_TEMP = 50;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_HE_S = 51;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_HT_S = 52;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_EHS_S = 53;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_S = 54;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_HE_C = 55;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_HT_C = 56;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_EHS_C = 57;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_C = 58;
        private const int SIG_BAC_SM_WATEROUT_AVERAGE_TEMP = 59;

        /// <summary>
        /// The ventilation pairs are created only for ERV and ERV+ units.
        /// </summary>
        private const int SIG_BAC_SM_VENT_ONOFF_S = 60;
        private const int SIG_BAC_SM_VENT_ONOFF_C = 61;
        /// <summary>
        /// This value, 62, is also read as a number: it is the Celsius units code passed to every
        /// temperature object. Renumbering this constant therefore changes those units as well.
        /// </summary>
        private const int SIG_BAC_SM_VENT_MODE_S = 62;
        private const int SIG_BAC_SM_VENT_MODE_C = 63;
        /// <summary>
        /// This value, 64, has two other uses: it is the Fahrenheit units code for temperature
        /// objects and the value returned by GetMaxLicense.
        /// </summary>
        private const int SIG_BAC_SM_VENT_FANSPEED_S = 64;
        private const int SIG_BAC_SM_VENT_FANSPEED_C = 65;

        /// <summary>
        /// These IU-only extras form the last part of an IU block, and SIG_BAC_SM_360CST_C is the
        /// final object of that block.
        /// </summary>
        private const int SIG_BAC_SM_WINDFREE_S = 66;
        private const int SIG_BAC_SM_WINDFREE_C = 67;
        private const int SIG_BAC_SM_AIRCLEAN_S = 68;
        private const int SIG_BAC_SM_AIRCLEAN_C = 69;
        private const int SIG_BAC_SM_360CST_S = 70;
        private const int SIG_BAC_SM_360CST_C = 71;
        #endregion
        #endregion
        #region Internal Protocol Member
        /// <summary>
        /// The BACnet side of the project. Its BacObjects list runs parallel to
        /// mExternal.SmObjects, so any insert, delete or reorder on one list must be made on the
        /// other too.
        /// </summary>
        public InternalBacNet mInternal { get; set; }
        #endregion
        #region External Protocol Member
        /// <summary>
        /// The SM side. It holds UnitList, SmObjects, TemperatureMode and the unit and object
        /// limits that UpdateProjectLicense writes.
        /// </summary>
        public ExternalSM mExternal { get; set; }
        #endregion

        #region Constants
        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;
        #endregion
        
        /// <summary>
        /// These events are raised towards the host. Most raises in this class pass an empty string
        /// as sender and do not check for a subscriber. InitializeUnits and
        /// InitializeBroadcastSignals are the only places that test for null first.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;

        public override AppId ApplicationID {
            get {return AppId.SM_ACN_BAC;}
        }

        /// <summary>
        /// Holds the comm object stored by InitializeExternalComms. It is null until that call, and
        /// LoadExternalConfigOptions hands it to the external protocol as it stands.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// CreateBroadcastSignals reads this as the ConfigID where the broadcast block starts.
        /// </summary>
        private int CalculteIdToInsertBroadcast;

        /// <summary>
        /// initializeForm is passed to the base class and to both protocol objects, so all three
        /// either create their forms or skip them together.
        /// </summary>
        public JalvirixProjectBacnetSm(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            :base(_internal, _external, initializeForm)
        {
            // The address store starts empty for each project; it fills as rows are saved.
            AddressesStorer = new StoredHvacAddresses();

            #region Internal protocol Initialization
            // The internal protocol is created first and its four events are wired to this
            // project. Both UpdateSignalsGridViewInternal and UpdateSignalsGridView end in
            // UpdateSignals, so either one refreshes the whole grid.
            mInternal = new InternalBacNet(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView +=UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;
            #endregion
            #region External protocol Initialization
            // No events of the external protocol are wired here; its form's unit events are hooked
            // later in LoadExternalForm.
            mExternal = new ExternalSM(initializeForm);
            #endregion

            // OEM code 0 is always registered for this gateway.
            OemCodes.Add(0);
        }
        public override bool HasS700ProjectAvailable
        {
            get { return true; }
        }

        public override Boolean WiringDiagramAllowed() {
            return true;
        }
        /// <summary>
        /// Each protocol object reads and writes its own part of the project XML, and these
        /// overrides only route the node to the right one.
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
        #region X-BLOCK ACTIONS
        /// <summary>
        ///  Preparations done prior to creating X-Block.
        /// </summary>
        /// <param name="messageError">Message to be displayed to the user.</param>
        /// <returns>"True" if our task is successful. </returns>
        public override bool PreXBLActions(out string messageError)
        {
            // On success messageError stays empty. Any exception in the steps below is logged and
            // replaced by the generic pre-build message, and the enabled lists may then be left
            // partly built.
            messageError = "";
            try
            {
                // All five enabled lists are replaced by new empty lists. This discards anything a
                // previous build or a failed CheckLicense left in them.
                mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                mInternal.ErrorSignals = new List<BACNetSrvObject>();
                mExternal.EnabledUnitList = new List<SMUnit>();
                mExternal.EnabledOUUnits = new List<SM_OUUnit>();
                mExternal.EnabledSMObjects = new List<SMObject>();

                // BacObjects and SmObjects are parallel lists, so index i names the same signal in
                // both.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    // Only the Active flag is tested here. CheckLicense and GetActiveSignals also
                    // require the device to be enabled.
                    if (mInternal.BacObjects[i].Active)
                    {
                        BACNetSrvObject tempBacObject = new BACNetSrvObject(mInternal.BacObjects[i]);
                        // ExternalID is first set to the object's position in EnabledSMObjects,
                        // which keeps the link between the pair while the internal list is
                        // re-sorted by ObjectID below.
                        tempBacObject.ExternalID = (short)mInternal.EnabledBacObjects.Count;
                        // The unit is looked up only to build the automatic name. For broadcast
                        // and OU objects no unit has a matching Index, so Find returns null and
                        // GetBACNameFromIndex falls back to the OU or broadcast names.
                        SMUnit tempUnit = mExternal.UnitList.Find(x => x.Index == mExternal.SmObjects[i].UnitID);
                        if (mInternal.AutoBacName)
                            tempBacObject.Name = GetBACNameFromIndex(tempUnit, mExternal.SmObjects[i].SignalSpecIndex, mExternal.SmObjects[i].OUid);
                        // Example: if only objects 1, 4 and 6 are active, their BACnet copies
                        // enter with ExternalID 0, 1 and 2. EnabledSMObjects then holds SmObjects
                        // 1, 4 and 6 at those same positions.
                        mInternal.EnabledBacObjects.Add(tempBacObject);
                        mExternal.EnabledSMObjects.Add(mExternal.SmObjects[i]);
                    }
                }

                // After this sort, internal positions no longer match external ones. Only
                // ExternalID still links each object to its partner.
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

                // FillBacOnbjectAuxTable fills BacObjectIdTable from the sorted list. The loop
                // below reads only each entry's ExternalID and its position in that table.
                mInternal.FillBacOnbjectAuxTable();
                // Each external object receives the position of its internal partner in the
                // auxiliary table. Entries with ExternalID -1 have no partner and are skipped.
                for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                {
                    // Continuing the example: if the sort puts the object with ExternalID 2 first,
                    // entry 0 has ExternalID 2. EnabledSMObjects[2] then receives ExternalID 0,
                    // which links it back to the position of its partner.
                    int tempObjId = mInternal.BacObjectIdTable[i].ExternalID;
                    if (tempObjId != -1)
                    {
                        // Copy, modify and store back instead of assigning the field in place.
                        // This keeps the same pattern as everywhere else, whether or not SMObject
                        // is a value type.
                        SMObject tempHvacObject = new SMObject(mExternal.EnabledSMObjects[tempObjId]);
                        tempHvacObject.ExternalID = (short)i;
                        mExternal.EnabledSMObjects[tempObjId] = tempHvacObject;
                    }
                }

                // MountUnitsArray runs after external IDs are settled and before the triggers. The
                // next block looks units up in EnabledUnitList and EnabledOUUnits.
                mExternal.MountUnitsArray();

                #region Triggers
                // Conversion ids are written into EnabledBacObjects here, before the loop below
                // copies those objects again, so each final object keeps its ConversionID.
                CreateConversionsTable();

                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    BACNetSrvObject tempBacObject = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    // This reads ExternalID before it is overwritten on the next lines, so the
                    // partner lookup must happen first.
                    SMObject tempSMObject = new SMObject(mExternal.EnabledSMObjects[tempBacObject.ExternalID]);

                    // When both indexes stay -1, ConstructSMExternalID receives the broadcast
                    // case. A unit signal passes only the unit index and an OU signal only the OU
                    // index.
                    int tempUnitIndex = -1;
                    int tempOUIndex = -1;
                    // Unit signals get a unit-relative index and OU signals get an OU-relative
                    // index. Broadcast signals keep both at -1.
                    if(tempSMObject.UnitID != -1)
                    {
                        tempUnitIndex = JalvirixSM.GetRelativeIUIndex(tempSMObject, mExternal.EnabledUnitList);
                    }
                    else if(tempSMObject.OUid != -1)
                    {
                        tempOUIndex = JalvirixSM.GetRelativeOUIndex(tempSMObject, mExternal.EnabledOUUnits);
                    }
                    // The encoded id replaces the temporary position. After this loop, ExternalID
                    // on the BACnet side can no longer be used to index EnabledSMObjects.
                    tempBacObject.ExternalID = JalvirixSM.ConstructSMExternalID(tempSMObject, tempUnitIndex, tempOUIndex, false);
                    mInternal.EnabledBacObjects[i] = tempBacObject;
                }
                #endregion

                // The id generator restarts at 0 before the alarm and state tables are rebuilt, so
                // every build numbers them the same way.
                mInternal.ProcIdGenerator = 0;
                // Alarm and fault tables and the states table are built only after the final
                // ExternalIDs and conversion ids are set on every enabled object.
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
        /// Assigns every enabled BACnet object a ConversionID: 0xFF for none, otherwise the id
        /// CreateConversionList returns. It then lets the external protocol build its side from the
        /// same pools.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // The tables are rebuilt from scratch on every call. Exceptions are logged and not
                // rethrown, so PreXBLActions continues even when this step fails.
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;
                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    // 0xFF marks an object with no conversion. It is replaced only when the object
                    // has filters or operations.
                    int conversionID = 0xFF;
                    // Example: an object with one filter and no operation gets whatever id
                    // CreateConversionList returns after it adds to ActiveConversions. An object
                    // with neither keeps 255.
                    if (mInternal.EnabledBacObjects[i].FilterIDs.Count > 0 ||
                        mInternal.EnabledBacObjects[i].OperationIDs.Count > 0
                        )
                    {
                        conversionID = JalvirixConversion.CreateConversionList(mInternal.EnabledBacObjects[i].FilterIDs,
                                                            mInternal.EnabledBacObjects[i].OperationIDs,
                                                            mFilters,
                                                            mOperations,
                                                            ActiveConversions);
                    }

                    var tempObject = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    tempObject.ConversionID = (short)conversionID;
                    mInternal.EnabledBacObjects[i] = tempObject;
                }
                // The external table is built after all internal ids are assigned. It uses the
                // same filter and operation pools and the same ActiveConversions list that the
                // internal loop just extended.
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }
        /// <summary>
        ///  Execute actions following the creation of X-Block.
        /// </summary>
        /// <param name="messageError">Message to be displayed to the user</param>
        /// <returns>"True" if our task is successful. </returns>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Restores ConfigID order after the build, because the build step reordered the
                // objects by ObjectID.
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                return true;
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_postXBLActions;
                return false;
            }
        }

        /// <summary>
        /// Check Internal and External properties to be compatible with Box.
        /// </summary>
        /// <param name="messageError">Message to be displayed to the user</param>
        /// <returns>"True" if our task is successful. </returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // Both checks write the same messageError. The internal check runs first and the
            // external one runs only if it passes, so the message left is from the check that
            // failed.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        /// <summary>
        /// Updates any data in protocols required to to match what is written in YML
        /// </summary>
        /// <param name="xblInfo">X-Block Information</param>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // The BACnet node is taken from position 2 of the XBL element list; this throws if
                // the list is shorter, and that is caught and reported as false.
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
            int license;
            // Examples: "16" gives 16 units and 1500 objects, "8" gives 8 units and 500, and "abc"
            // fails TryParse and gets 64 units and 3000 objects.
            if (int.TryParse(appLicense, out license))
            {
                // The licence value sets the unit count and object cap together. -1 and text that
                // is not a number get the largest limits. Unknown numbers fall back to the
                // smallest, 4 units and 250 objects.
                switch (license)
                {
                    // Every branch, including the non-numeric one, writes the same object cap to
                    // both protocols, so their MaxObjects values always agree after this call.
                    case -1:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        break;
                    case 4:
                        mExternal.MaxUnits = 4;
                        mInternal.MaxObjects = 250;
                        mExternal.MaxObjects = 250;
                        break;
                    case 8:
                        mExternal.MaxUnits = 8;
                        mInternal.MaxObjects = 500;
                        mExternal.MaxObjects = 500;
                        break;
                    // 16 and 32 units share the 1500-object cap, and only the unit count differs.
                    case 16:
                        mExternal.MaxUnits = 16;
                        mInternal.MaxObjects = 1500;
                        mExternal.MaxObjects = 1500;
                        break;
                    case 32:
                        mExternal.MaxUnits = 32;
                        mInternal.MaxObjects = 1500;
                        mExternal.MaxObjects = 1500;
                        break;
                    case 64:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        break;
                    default:
                        mExternal.MaxUnits = 4;
                        mInternal.MaxObjects = 250;
                        mExternal.MaxObjects = 250;
                        break;
                }
            }
            else
            {
                mExternal.MaxUnits = 64;
                mInternal.MaxObjects = 3000;
                mExternal.MaxObjects = 3000;
            }
        }

        ///<summary>
        ///Gets the license for this gateway.
        ///</summary>
        /// <returns>Max signals enabled</returns>
        public override int GetMaxLicense()
        {
            // Returns the value of the constant, 64.
            return (SIG_BAC_SM_VENT_FANSPEED_S);
        }

        /// <summary>
        /// Counts over the full parallel lists, so the index i used for BacObjects also selects the
        /// matching SmObjects entry.
        /// </summary>
        public override int GetActiveSignals()
        {
            int numSignals = 0; 
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                // A signal counts only if it is active and its device is enabled; inactive objects
                // and objects of disabled units are both excluded.
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.SmObjects[i])){
                    numSignals++;
                }
            }
            return numSignals;
        }

        /// <summary>
        /// The cap is the internal MaxObjects that UpdateProjectLicense last set.
        /// </summary>
        public override int GetMaxSignals()
        {
            return (mInternal.MaxObjects);
        }

        /// <summary>
        /// Returns a label for the licence value; anything not listed, including non-numbers,
        /// yields "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            int license;
            if (int.TryParse(appLicense, out license))
            {
                switch (license)
                {
                    // Only 4, 8, 32 and 64 have labels. Any other number, such as -1 or 16, also
                    // returns "-".
                    case 4:
                        return "Indoor Units: 4";
                    case 8:
                        return "Indoor Units: 8";
                    case 32:
                        return "Indoor Units: 32";
                    case 64:
                        return "Indoor Units: 64";
                    default:
                        return "-";
                }
            }
            else
            {
                return "-";
            }
        }
        #region Event Handlers
        private void UpdateSignals(object sender, EventArgs e)
        {
            // These handlers raise the events without a null check, so a subscriber must exist
            // before they run.
            UpdateSignalsGridView("", e);
        }
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender of this event carries the cell change itself.
            CellModificationModel tempUpdate = (CellModificationModel)sender;
            UpdateThisSignalGridView(tempUpdate, e);
        }

        /// <summary>
        /// Forwards the internal protocol's need-save notice with an empty-string sender and the
        /// original arguments.
        /// </summary>
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }
        /// <summary>
        /// Passes sender and arguments unchanged to AutoEnumColMainHandler.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }
        #endregion

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // The name cell is locked while automatic naming is on, because names are then
            // generated from unit and signal by GetBACNameFromIndex and written over any manual
            // edit.
            if (mInternal.AutoBacName)
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = false;
            }
            // These six internal columns are read-only in every row of this project, whatever the
            // row's type.
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_NUMSTATES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_MAPVALUE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACTYPE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_UNITS].ReadOnly = true;
            // In FIXED mode the instance is computed from unit index and signal offset, so the
            // cell is locked. In other modes the user may type an instance, which StoreUserAddress
            // then records.
            if (mInternal.InstanceMode == BacInstanceMode.FIXED)
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = false;
            }
            // External column indexes are offsets into the external part, so the internal column
            // count is added to reach the grid column.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;
            // The same row object is changed in place and then returned.
            return dataGridViewRow;
        }

        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Rows are collected in a local list and handed out only if every row builds. On an
            // exception rows is null and errorMessage carries the exception text.
            List<DataGridViewRow> tempRows = new List<DataGridViewRow>();
            try
            {
                // One row per object index. The internal cells are added first and the external
                // cells appended after them, which is the column split UpdateObjectsFromRowInfo
                // relies on when it slices a row.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    // Units are matched by Index; broadcast and OU rows find no unit, and
                    // GetBACNameFromIndex handles the null.
                    var tempUnit = mExternal.UnitList.Find(x => x.Index == mExternal.SmObjects[i].UnitID);
                    if (mInternal.AutoBacName)
                    {
                        mInternal.PopulateRow(ref row, i, null, false, true, GetBACNameFromIndex(tempUnit, mExternal.SmObjects[i].SignalSpecIndex, mExternal.SmObjects[i].OUid));
                    }
                    else
                    {
                        // With automatic naming off, an empty string is passed as the generated
                        // name.
                        mInternal.PopulateRow(ref row, i, null, false, true, "");
                    }
                    mExternal.PopulateRow(ref row, i);
                    // Conversion cells are added only when ConversionsEnabled reports true. They
                    // go after both protocol blocks, so the text cell and the button cell end the
                    // row.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }
                    // rowIndex keeps its default of -1. The call only sets read-only flags on the
                    // new row.
                    CheckThisRowSpecific(row, -1);
                    // The fore colour depends only on whether the device is enabled, and every
                    // cell of the row gets it.
                    Color tempColor = GetRowForeColor(i);

                    foreach (DataGridViewCell temp in row.Cells)
                    {
                        // Back colour priority: general rows first, then virtual rows, then rows
                        // whose cell 1 reads as true. Convert.ToBoolean gives false for a null
                        // value and throws for text that is not a boolean, which lands in the
                        // catch below.
                        if (mInternal.BacObjects[i].IsGeneral)
                        {
                            temp.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.BacObjects[i].IsVirtual)
                        {
                            temp.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            temp.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        temp.Style.ForeColor = tempColor;
                    }
                    tempRows.Add(row);

                    // Visibility is applied after the row is added, so hidden rows still exist in
                    // the list and indexes stay aligned with objects.
                    ApplyRowVisualization(row, i);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }
            rows = tempRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Adds two cells, a text cell that summarises conversions and then a button cell whose
        /// click opens the conversion dialog. The click handler finds the text cell one column to
        /// the left of the button, so the two must stay adjacent and in this order.
        /// </summary>
        void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            #region Filters and operations cells
            DataGridViewTextBoxCell tempTextCell = new DataGridViewTextBoxCell();
            tempTextCell.Value = "";
            DataGridViewTextButtonCell tempTextButtonCell = new DataGridViewTextButtonCell();
            tempTextButtonCell.ButtonClickHandler = new EventHandler<TextButton.TextButtonEventArgs>((o, e) =>
            {
                // o is the control that raised the click, and its grandparent is cast to the grid.
                // The first selected cell is taken to be the clicked button cell.
                var tempControl = (System.Windows.Forms.Control)o;
                var tempCell = ((DataGridView)tempControl.Parent.Parent).SelectedCells[0];
                // The row is found again from the first cell, the one-based config id, at click
                // time. The captured i may no longer match the row once rows are moved.
                i = Convert.ToInt32(tempCell.OwningRow.Cells[0].Value) - 1;
                var tempTextCellValue =
                    ((DataGridView)tempControl.Parent.Parent).Rows[tempCell.RowIndex].Cells[tempCell.ColumnIndex - 1];
                // The dialog works on ConversionObject wrappers of the pair, and the lists change
                // only if the user saves.
                ConversionObject tempInternal = new ConversionObject(mInternal.BacObjects[i]);
                ConversionObject tempExternal  = new ConversionObject(mExternal.SmObjects[i]);
                using (frmSelectConversion tempform = new frmSelectConversion
                    (mFilters,
                    mOperations,
                    tempInternal,
                    tempExternal,
                    Internal_Protocol.BACNET,
                    External_Protocol.SM,
                    mInternal.MapTables,
                    mInternal.BacObjects[i].MapIndex,
                    JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i]))
                    )
                {
                    tempform.StartPosition = FormStartPosition.CenterParent;
                    tempform.ShowDialog();
                    // Cancelling leaves both lists and both cells as they were. The click is still
                    // marked handled below.
                    if (tempform.SaveResults)
                    {
                        mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i], tempform.InternalObject, tempform.MAPIndex);
                        mExternal.SmObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.SmObjects[i], tempform.ExternalObject);

                        // The summary is shown when any side has filters or operations, or when
                        // the dialog returns a map index other than -1 and 0xFF for a multistate
                        // object. Otherwise the text cell is cleared and the button shows "-".
                        if (tempform.InternalObject.FilterIDs.Count != 0 ||
                            tempform.InternalObject.OperationIDs.Count != 0 ||
                            tempform.ExternalObject.FilterIDs.Count != 0 ||
                            tempform.ExternalObject.OperationIDs.Count != 0
                            || (tempform.MAPIndex != -1 && tempform.MAPIndex != 0xFF
                            && JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i]))
                            )
                        {
                            tempTextCellValue.Value = JalvirixConversion.CreateStringFromConversions(tempform.InternalObject.FilterIDs, tempform.InternalObject.OperationIDs,
                                                                            tempform.ExternalObject.FilterIDs, tempform.ExternalObject.OperationIDs,
                                                                            tempform.MAPIndex);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            tempTextCellValue.Value = "";
                            e.Text = @"-";
                        }
                        // The save flag is raised only after a saved change, with the button event
                        // arguments passed on.
                        UpdateNeedSave("", e);
                    }
                }
                e.Handled = true;
            });
            // At populate time a row counts as converted when either side has filters or
            // operations, or MapIndex is anything other than -1.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0 ||
                mInternal.BacObjects[i].OperationIDs.Count != 0 ||
                mExternal.SmObjects[i].FilterIDs.Count != 0 ||
                mExternal.SmObjects[i].OperationIDs.Count != 0 ||
                mInternal.BacObjects[i].MapIndex != -1
                )
            {
                tempTextCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs,
                                                                mExternal.SmObjects[i].FilterIDs, mExternal.SmObjects[i].OperationIDs,
                                                                mInternal.BacObjects[i].MapIndex);
                tempTextButtonCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                tempTextButtonCell.Value = @"-";
            }
            row.Cells.Add(tempTextCell);
            row.Cells.Add(tempTextButtonCell);
            if (mInternal.BacObjects[i].IsVirtual)
            {
                tempTextButtonCell.ReadOnly = true;
            }
            #endregion
        }

        /// <summary>
        /// Splits one grid row back into its internal and external slices and saves each into its
        /// protocol at the object index named by cell 0. It then records the user's instance and
        /// active flag.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempRowInternal = new DataGridViewRow();
            // Cell 0 holds a one-based config id; the objects are indexed from zero.
            int tempIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            // The row holds the internal columns first and then the external ones, so each
            // protocol is given its own slice.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned and its value set explicitly, so the slice carries the
                // edited values and the grid row itself is not moved into the new row.
                DataGridViewCell oCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                oCell.Value = oldDataRow.Cells[i].Value;
                tempRowInternal.Cells.Add(oCell);
            }
            // Both protocols receive the same object index, which keeps the pair aligned. An empty
            // cell 0 converts to 0 and gives index -1.
            mInternal.SaveThisRow(tempRowInternal, tempIndex);

            DataGridViewRow tempRowExternal = new DataGridViewRow();
            // Example: with 12 internal and 6 external columns, cells 12 to 17 form the external
            // slice.
            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                DataGridViewCell oCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                oCell.Value = oldDataRow.Cells[i].Value;
                tempRowExternal.Cells.Add(oCell);
            }
            mExternal.SaveThisRow(tempRowExternal, tempIndex);

            // After saving, the instance and active flag are remembered so recreating signals can
            // restore them.
            StoreUserAddress(tempIndex);
        }

        /// <summary>
        /// Records one signal's current instance and Active flag under the key signal, unit, OU and
        /// port -1. CreateSMBacNetObject and GetBACInstanceFromSMUnit look up the same key, so the
        /// saved values come back when the signal is recreated.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            // Signal is taken from SignalSpecIndex. The flag stored alongside is whether the
            // instance mode is CUSTOM at save time, and the last two fields are empty strings.
            var tempCharacter = new HvacCharacter()
            {
                Signal = mExternal.SmObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.SmObjects[idxConfig].UnitID,
                OuIndex = mExternal.SmObjects[idxConfig].OUid,
                PortIndex = -1
            };
            // The address is stored as text and read back with Convert.ToInt32 in
            // GetBACInstanceFromSMUnit.
            AddressesStorer.AddItem(tempCharacter, mInternal.BacObjects[idxConfig].BacInstance.ToString(),
                                    mInternal.BacObjects[idxConfig].Active,
                                    mInternal.InstanceMode == BacInstanceMode.CUSTOM,
                                    "", "");
        }

        public override void DeleteObject(int index)
        {
            // Both lists must lose the same index so that they stay parallel. Afterwards config
            // ids are renumbered to close the gap.
            mInternal.BacObjects.RemoveAt(index);
            mExternal.SmObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Fixed objects cannot be removed from the grid; every other row can.
        /// </summary>
        public override Boolean IsRemovableRow(int index)
        {
            if (mInternal.BacObjects[index].IsFixed)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public override Boolean IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override Boolean IsGeneralRow(int index)
        {
            if (mInternal.BacObjects[index].IsGeneral)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Row text colour reflects only whether the object's device is enabled, not whether the
        /// object is active.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.SmObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            else
            {
                return Color.Black;
            }
        }
        #region Check Project
        /// <summary>
        /// Checks run in order and stop at the first failure: at least one signal enabled, BACnet
        /// parameters, SM parameters, licence, then per-object duplicates.
        /// </summary>
        public override Boolean CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // All outputs are cleared first. Each check that fails writes its own error code, and
            // the BACnet and SM parameter checks also write their own message.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // NO_SIGNALS returns with errorMessage still empty.
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }

            if (!mExternal.CheckSMParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            if(!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // CheckObjects sets firstError only on a duplicate; the caller's initial value,
            // expected to be -1, signals success.
            errorMessage = CheckObjects(ref firstError);

            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
            // On success errorMessage holds "0", the value CheckObjects returns when it finds no
            // duplicate.
            error = ErrorCheckProject.NO_ERROR;
            return true;
        }
        /// <summary>
        /// Checks the duplicated Name and Object ID
        /// </summary>
        /// <param name="firstError"></param>
        /// <returns></returns>
        private string CheckObjects(ref int firstError)
        {
            // Only active objects take part; inactive objects may share names or object ids.
            List<BACNetSrvObject> enabledObjects = mInternal.BacObjects.Where(x => x.Active == true).ToList();

            // Skip(1) leaves the second and later members of each group of equal names, so any
            // item left means a duplicate.
            var duplicatedObjectsName = enabledObjects.GroupBy(s => s.Name)
                .SelectMany(grp => grp.Skip(1));

            // Example: active names A, B, A leave one item, the second A. With manual naming its
            // ConfigID becomes firstError.
            if (duplicatedObjectsName.Any())
            {
                // With automatic names, a duplicate name is reported only when objects with that
                // name also share a Prefix.
                if (mInternal.AutoBacName)
                {
                    // Example: two objects named X with prefixes P1 and P2 form two groups of one,
                    // so nothing is reported and the object id check runs next.
                    var duplicatedObjectsNamePrefix = enabledObjects.GroupBy(s => new { s.Name, s.Prefix })
                    .SelectMany(grp => grp.Skip(1));

                    if (duplicatedObjectsNamePrefix.Any())
                    {
                        firstError = duplicatedObjectsNamePrefix.ElementAt(0).ConfigID;
                        return Internal_BAC.Resources.warning_duplicatedBacName;
                    }
                }
                else
                {
                    firstError = duplicatedObjectsName.ElementAt(0).ConfigID;
                    return Internal_BAC.Resources.warning_duplicatedBacName;
                }
            }

            // For each repeated object id only the first repeat is kept; the ConfigID of the first
            // of these is reported.
            var duplicatedObjects = enabledObjects.GroupBy(s => s.ObjectID)
                .SelectMany(grp => grp.Skip(1).Take(1));

            // Example: object ids 5, 5, 5 and 7 leave one entry, the second object with id 5, and
            // its ConfigID is reported.
            if (duplicatedObjects.Any())
            {
                firstError = duplicatedObjects.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedObjectId;
            }
            
            // "0" means no duplicate was found.
            return "0";
        }
        #endregion
        /// <summary>
        /// Both protocols re-resolve their stored indexes against the same filter and operation
        /// pools.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters,mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #region License functions for S700
        /// <summary>
        /// The enabled lists are filled only to let both licence checks count. They are cleared
        /// again on success, but left filled if a check fails.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledSMObjects = new List<SMObject>();
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                // Same rule as GetActiveSignals: an object counts only if it is active and its
                // device is enabled.
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.SmObjects[i]))
                {
                    // ExternalID here is just the running position, which links the pair for the
                    // duration of the check.
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i]) { ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledSMObjects.Add(mExternal.SmObjects[i]);
                }
            }

            // The internal licence check runs first. If it fails, the external check is skipped
            // and errorMessage holds the internal text.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledSMObjects.Clear();
            errorMessage = "";
            return true;
        }
        #endregion
        #region Signals tab
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // The auto-enumerate button is hidden for this project, and only the automatic-name
            // checkbox is wired to a handler here.
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoBacNameEnabledChanged += UpdateAutoBacName;
            // Setting the checkbox and the default-name flag from the model keeps the tab
            // consistent with the loaded project.
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;
            mInternal.UseDefaultName = mInternal.AutoBacName;
            return stuControl;
        }
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";
            // Only one message is returned. When trend logs change, schedules are not checked in
            // this call.
            if (mInternal.TrendLogs.Count > 0)
            {
                if (mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_trendLogsModified;
                    return true;
                }
            }
            if (mInternal.Schedules.Count > 0)
            {
                if (mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_schedulesModified;
                    return true;
                }
            }
            return false;
        }

        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            // The sender must be the checkbox; any other sender throws InvalidCastException. Its
            // state becomes both AutoBacName and UseDefaultName before any name is rebuilt.
            var tempCheckbox = (CheckBox)sender;
            mInternal.AutoBacName = tempCheckbox.Checked;
            mInternal.UseDefaultName = mInternal.AutoBacName;
            // Every object gets the generated name. The last argument differs by checkbox state
            // and is passed to SetThisBACName, which decides how to use it.
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                SMUnit tempUnit = mExternal.UnitList.Find(x => x.Index == mExternal.SmObjects[i].UnitID);
                if (tempCheckbox.Checked)
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(tempUnit, mExternal.SmObjects[i].SignalSpecIndex, mExternal.SmObjects[i].OUid), false);
                }
                else
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(tempUnit, mExternal.SmObjects[i].SignalSpecIndex, mExternal.SmObjects[i].OUid), true);
                }
            }
            // The checkbox is passed on as the sender of the need-save event.
            UpdateNeedSave(sender, e);
        }
        #endregion

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swapping rows also swaps their config ids, both in column 0 and in the first
            // external column, which holds the external copy of the id.
            int tempValue = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            // Example: swapping a row holding id 7 with a row holding id 6 leaves the moved row
            // with 6 in both id cells and the other row with "7" in both.
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;  //ConfigId received through Id read operation is serialized.
            prevRow.Cells[0].Value = tempValue.ToString();                                 //This needs to be updated. Otherwise, it results in conflict
            prevRow.Cells[mInternal.ColumnsCount].Value = tempValue.ToString();            //We use it to save the project.
        }

        #region Load and Configure Form for Internal and External
        /// <summary>
        /// This function implements an instance of GetInternalForm form.
        /// </summary>
        /// <returns></returns>
        public override Form LoadInternalForm()
        {
            // The base supplies the form, which is cast to the BACnet form type. A form of any
            // other type throws InvalidCastException here.
            Protocols.BAC.Internal.frmInternalBacnet tempForm = 
                (Protocols.BAC.Internal.frmInternalBacnet)GetInternalForm();
            // Each form event goes to a handler in this class. Most of them call the matching
            // manager on mInternal, and UpdateInfo and InstanceModeChanged also refresh the grid
            // or the save state.
            tempForm.UpdateInfo += UpdateInfoInternal;
            tempForm.ManageMultistateValues += ManageMultistateValues;
            tempForm.ManageBinaryValues += ManageBinaryValues;
            tempForm.ManageNotificationClass += ManageNotificationClass;
            tempForm.ManageCalendars += ManageCalendars;
            tempForm.ManageSchedulers += ManageSchedulers;
            tempForm.ManageTrendLogs += ManageTrendLogs;
            tempForm.ManageBacDescription += ManageBacDescription;
            tempForm.ShowObjectsInfo += ShowObjectsInfo;
            tempForm.InstanceModeChanged += InstanceModeChanged;
            // Instance mode can be changed from this form, but the BACnet description option and
            // the state manager are switched off.
            tempForm.SetInstanceModeEnabled(true);
            tempForm.SetBacNetDescription(false);
            // With TopLevel false the form can be placed inside a host container as a child
            // control, which it then fills.
            tempForm.TopLevel = false;
            tempForm.AutoScroll = true;
            tempForm.Dock = DockStyle.Fill;
            tempForm.EnabledStateManager = false;

            return tempForm;
        }
        /// <summary>
        /// This function implements an instance of GetExternalForm form.
        /// </summary>
        /// <returns></returns>
        public override Form LoadExternalForm()
        {
            QuameTix.Protocols.SM.frmExternalSM tempForm = (QuameTix.Protocols.SM.frmExternalSM)GetExternalForm();
            // The external form reaches the signal lists through these unit events, and their
            // handlers delete, create or rebuild signal blocks.
            tempForm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            tempForm.AddRemoveUnit += AddRemoveUnit;
            tempForm.ModifyUnit += ModifyUnit;
            tempForm.InitializeUnits += InitializeUnits;
            tempForm.UpdateTemperatureMode += UpdateTemperatureMode;
            // Dual setpoint and consumption options are turned off for this gateway.
            tempForm.EnableDualSetpoint(false);
            tempForm.SetConsumptionEnabled(false);
            tempForm.TopLevel = false;
            tempForm.AutoScroll = true;
            tempForm.Dock = DockStyle.Fill;
            return tempForm;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }
        /// <summary>
        /// Load the form with the configuration options when generating the wizard
        /// </summary>
        /// <param name="_form">Form to be created.</param>
        public override void LoadExternalConfigOptions(Control _form)
        {
            QuameTix.Protocols.SM.frmExternalSM tempForm = 
                ((QuameTix.Protocols.SM.frmExternalSM)_form);
            // _mComm is whatever InitializeExternalComms last stored, and it is null if that has
            // not run.
            mExternal.LoadFormOptions(tempForm, _mComm);
        }

        /// <summary>
        /// This function ensures the External Form initialized with given values.
        /// </summary>
        /// <param name="commObject"><see cref="SelroTor.V6CommObject"/></param>
        /// <param name="frmExternal"><see cref="System.Windows.Forms.Control"/></param>
        /// <param name="device"><see cref="DiscoveredDevice"/></param>
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            QuameTix.Protocols.SM.frmExternalSM extForm = 
                (QuameTix.Protocols.SM.frmExternalSM)frmExternal;
            // The comm object is kept for later LoadExternalConfigOptions calls. The form gets the
            // MaxUnits in force at this moment, so a later licence change does not reach it
            // through this call.
            _mComm = commObject;
            extForm.InitializeComms(_mComm);
            extForm.InitializeLicense(mExternal.MaxUnits);
        }
        #endregion
        #region Protocol Actions
        #region Protocol parsing and sending functions
        public override void ParseChangeOfValue(String line, ref int id, ref double value, int idProtocol, ref int optParam, ref String stringValue)
        {
            try
            {
                // Up to two trailing CR or LF characters are stripped, covering both "\r\n" and
                // single endings.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    // Example: "abc\r\n" loses "\n" here and "\r" in the second step, leaving
                    // "abc". A null line throws here and is caught below.
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                // Lines starting with "0" belong to the BACnet side; all others go to the SM side.
                if (line.StartsWith("0"))
                {
                    // The internal parser takes value before id, the reverse of this method's
                    // parameter order, and it also fills optParam.
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    // The external parser gets true as its last argument and does not receive
                    // optParam.
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // On a parse failure id and value are both set to -1, which callers can test for.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Routing depends on columnIndex alone, and the target object is named by cfgId. priority,
        /// "16" by default, reaches only the BACnet side.
        /// </summary>
        public override string CreateUpdateValueLine(String value, Int32 rowIndex, Int32 columnIndex, Int32 cfgId, string priority = "16")
        {
            string tempLine = "";
            try
            {
                // Column 2 is the internal value column; any other column is sent to the external
                // protocol.
                if (columnIndex == 2)
                {
                    tempLine = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    tempLine = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return tempLine;
            }
            catch (Exception ex)
            {
                // A failure is logged and returns an empty line instead of an exception.
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string tempLine;
                // Uses the same column rule as CreateUpdateValueLine: column 2 asks the BACnet
                // side and any other column asks the SM side.
                if (columnIndex == 2)
                {
                    tempLine = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    tempLine = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return tempLine;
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
                // The internal line comes first, then the external line; on failure both entries
                // are empty strings.
                return new string[]
                {
                    mInternal.CreateInternalAskValueLine(objConfigID),
                    mExternal.CreateExternalAskValueLine(objConfigID)
                };
            }
            catch (Exception ex)
            {
                string[] tempLiness = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return tempLiness;
            }
        }
        #endregion
        #region WriteEnabled
        public override Boolean CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override Boolean CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion
        #endregion

        #region SPECIFIC FORM ACTIONS
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool tempUpdateSave = false, tempUpdateSignals = false;
            // mInternal sets the two flags to say whether the change needs saving and whether the
            // grid must be refreshed. Neither, one or both events are then raised.
            mInternal.UpdateInfoInternal(sender, e, ref tempUpdateSave, ref tempUpdateSignals);
            if (tempUpdateSave)
            {
                UpdateNeedSave(sender, e);
            }
            if (tempUpdateSignals)
            {
                UpdateSignalsGridView("", e);
            }
        }
        

        /// <summary>
        /// These handlers forward form buttons to the matching manager on mInternal;
        /// ManageSchedulers calls ManageSchedules.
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
            mInternal.ManageTrendLogs();
        }

        private void ManageBacDescription(object sender, EventArgs e)
        {
            mInternal.ManageBacDescription();
        }

        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            // The objects dialog is modal and is disposed when it closes.
            using (Protocols.BAC.Internal.frmObjectsInfo tempForm = new Protocols.BAC.Internal.frmObjectsInfo(mInternal))
            {
                tempForm.StartPosition = FormStartPosition.CenterParent;
                tempForm.ShowDialog();
            }
        }

        private void InstanceModeChanged(object sender, EventArgs e)
        {
            // The sender carries the new mode, not a control.
            mInternal.InstanceMode = (BacInstanceMode)sender;
            // The mode is stored before the signals are updated, because UpdateSignalsWithReadMode
            // switches on it.
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.InstanceMode)
            {
                // Switching to FIXED discards all stored custom addresses, then recomputes every
                // instance from the unit and signal index.
                case BacInstanceMode.FIXED:
                    AddressesStorer = new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    break;
                // CUSTOM keeps the current instances and the stored addresses as they are.
                case BacInstanceMode.CUSTOM:
                    break;
                default:
                    break;
            }
            // The grid refresh runs in every mode. The null sender does not matter because
            // UpdateSignals raises with an empty string.
            UpdateSignals(null, new EventArgs());
        }

        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                BACNetSrvObject tempObj = new BACNetSrvObject(mInternal.BacObjects[i]);
                SMObject tempSm = new SMObject(mExternal.SmObjects[i]);
                var tempUnit = mExternal.UnitList.Find(x => x.Index == mExternal.SmObjects[i].UnitID);
                // The store was just replaced, and FIXED mode skips the stored-address branch
                // anyway, so the computed instance is used. Example: unit index 0 with
                // SIG_BAC_SM_ROOMTEMP gives (0 + 1) * 100 + 1 = 101.
                tempObj.BacInstance = GetBACInstanceFromSMUnit(tempUnit, tempSm.SignalSpecIndex, tempSm.OUid);
                mInternal.BacObjects[i] = tempObj;
                // The grid is updated cell by cell, using each object's ConfigID as the row.
                UpdateThisSignalGridView(new CellModificationModel
                { ColIndex = mInternal.COL_BACID, NewValue = tempObj.BacInstance.ToString(), ObjIndex = -1, RowIndex = tempObj.ConfigID }, new EventArgs());
            }
        }

        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // Args carries the unit's list position, whether to refresh the grid and whether to
            // save, in that order. The sender is the edited unit, wrapped in a new SMUnit before
            // use.
            MyEventArgs tempEvent = (MyEventArgs)e;
            SMUnit tempSmUnit = new SMUnit((SMUnit)sender);
            // unitIndex is used as a UnitList position here, and UpdateOUSignals compares it with
            // SMUnit.Index. The list position and Index are therefore expected to be equal.
            int unitIndex = (int)tempEvent.Args[0];
            bool doUpdate = (bool)tempEvent.Args[1];
            bool doSave = (bool)tempEvent.Args[2];

            // Old OU and enabled state are read before the list entry is overwritten. The code
            // after this needs both the before and after values.
            int oldOUIndex = mExternal.UnitList[unitIndex].OutdoorUnit;
            int newOUIndex = tempSmUnit.OutdoorUnit;

            bool oldState = mExternal.UnitList[unitIndex].Enabled;
            bool newState = tempSmUnit.Enabled;

            // If nothing changed, the grid and save flag are refreshed only when the caller asked
            // for both.
            if (JalvirixSM.SMUnitsEqual(tempSmUnit, mExternal.UnitList[unitIndex]))
            {
                if (doUpdate && doSave)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }
            // From here the list holds the new unit, so DeleteUnitSignals, UpdateOUSignals and
            // CreateUnitSignals all see its new values.
            mExternal.UnitList[unitIndex] = tempSmUnit;
            // Disabling deletes the unit's own signals first, then any OU signal left without an
            // enabled unit.
            if (!mExternal.UnitList[unitIndex].Enabled)
            {
                DeleteUnitSignals(mExternal.UnitList[unitIndex]);
                UpdateOUSignals(oldOUIndex, newOUIndex, unitIndex);
            }
            else
            {
                // Enabling adds the OU signal before the unit signals. That way the unit block is
                // inserted after the OU block, which CalculteIdToInsert relies on.
                if (newState && !oldState)
                {
                    UpdateOUSignals(oldOUIndex, newOUIndex, unitIndex);
                    CreateUnitSignals(mExternal.UnitList[unitIndex]);
                }
            }
            // With doUpdate false, the grid refresh and the save flag are left to the caller. A
            // unit that was already enabled and stays enabled gets here with its signals
            // untouched.
            if (doUpdate)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        private void ModifyUnit(object sender, EventArgs e)
        {
            // Args holds the unit's list position and whether to refresh the grid, with no save
            // flag. The save event is raised whenever signals are rebuilt, whether or not the grid
            // is refreshed.
            MyEventArgs tempEvent = (MyEventArgs)e;
            SMUnit tempSmUnit = new SMUnit((SMUnit)sender);
            int unitIndex = (int)tempEvent.Args[0];
            bool doUpdate = (bool)tempEvent.Args[1];
            int oldOUIndex = mExternal.UnitList[unitIndex].OutdoorUnit;
            int newOUIndex = tempSmUnit.OutdoorUnit;

            // An unchanged unit returns before anything is stored and before any event.
            if (JalvirixSM.SMUnitsEqual(tempSmUnit, mExternal.UnitList[unitIndex]))
            {
                return;
            }
            mExternal.UnitList[unitIndex] = tempSmUnit;
            // A disabled unit is stored without touching signals and without raising the save
            // event.
            if (!tempSmUnit.Enabled)
            {
                return;
            }
            // A changed enabled unit is rebuilt: its signals are deleted, its OU signal moves, and
            // its signals are created again at the right place.
            DeleteUnitSignals(mExternal.UnitList[unitIndex]);
            UpdateOUSignals(oldOUIndex, newOUIndex, unitIndex);
            CreateUnitSignals(mExternal.UnitList[unitIndex]);

            if (doUpdate)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        private void InitializeUnits(object sender, EventArgs e)
        {
            // The sender must be the full unit list. Any other type throws InvalidCastException.
            List<SMUnit> tempList = (List<SMUnit>)sender;
            // A copy of the list is kept so later edits to the caller's list do not reach the
            // project.
            mExternal.UnitList = tempList.ToList();
            //OU SIGNALS
            List<SMObject> listToDelete = mExternal.SmObjects
                                            .Where(x => x.UnitID != -1 || x.OUid != -1)
                                            .ToList().OrderByDescending(x => x.ConfigID)
                                            .ToList();
            foreach (SMObject tempDomSignal in listToDelete)
            {
                // DeleteObject uses ConfigID as a list index, which holds because the lists are
                // kept sorted so that position equals ConfigID.
                DeleteObject(tempDomSignal.ConfigID);
            }

            // OU signals are created before unit signals so unit blocks are placed after them.
            InitializeOUSignals();
            //IU SIGNALS
            foreach (SMUnit unit in mExternal.UnitList)
            {
                // Disabled units get no signals. Units are created in list order, but each block
                // lands by unit index through CalculteIdToInsert, so the final layout does not
                // depend on that order.
                if (unit.Enabled)
                {
                    CreateUnitSignals(unit);
                }
            }
            // The events may have no subscriber when this runs during load, hence the null checks.
            if (UpdateSignalsGridView != null)
            {
                UpdateSignalsGridView("", e);
            }

            if (UpdateNeedSave != null)
            {
                UpdateNeedSave("", e);
            }
        }
        /// <summary>
        /// BACNIBUC-1014:
        /// Changes the temperature mode and recreates the signals keeping the user configuration.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            mExternal.TemperatureMode = (SMTemperatureMode)sender;
            // Snapshots are taken before recreation, because recreating replaces the objects that
            // hold user names, activity and COV settings.
            List<BACNetSrvObject> savedBacObjs = mInternal.BacObjects.ToList();
            List<SMObject> savedSmObjs = mExternal.SmObjects.ToList();
            // InitializeUnits receives the current UnitList, so the units stay the same and only
            // their signals are rebuilt with the new mode's units and texts.
            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            // Restoring runs last, after broadcast signals are rebuilt, so the saved settings are
            // matched against the final lists.
            RestoreUserConfig(savedBacObjs, savedSmObjs);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// BACNIBUC-1014:
        /// Function that is called when the temperature mode is changed, it deletes and recreates the Broadcast signals.
        /// </summary>
        private void InitializeBroadcastSignals()
        {
            // Broadcast signals are deleted and then created again, so their units and allowed
            // values follow the current temperature mode.
            DeleteBroadcastSignals();
            CreateBroadcastSignals();
            if (UpdateNeedSave != null)
            {
                UpdateNeedSave("", new EventArgs());
            }
            if (UpdateSignalsGridView != null)
            {
                UpdateSignalsGridView("", new EventArgs());
            }
        }

        /// <summary>
        /// This function creates and inserts the Broadcast signals in the correct place of the signal tables.
        /// </summary>
        public void CreateBroadcastSignals()
        {
            // The insert position comes from this field. It is not assigned in this class, so it
            // holds the int default of 0 and the broadcast block goes to the front of the list.
            int idToInsert = CalculteIdToInsertBroadcast;
            int signalsToAdd = GetSignalsToAddBroadcast();
            // Shifts the ConfigIDs of existing objects at or after the insert point by
            // signalsToAdd in both protocols. This opens a gap the new objects fill. The sort
            // afterwards restores list order so list position again equals ConfigID.
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            // Example: with idToInsert 0, every existing object moves up by 8 and the new
            // broadcast pairs take ConfigIDs 0 to 7.
            CreateSignalsWithParamsBroadcast(idToInsert);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// This function returns the number of signals to add when createing a new Broadcast
        /// </summary>
        /// <returns>The number of Broadcast signals.</returns>
        private int GetSignalsToAddBroadcast()
        {
            // Must equal the eight objects CreateSignalsWithParamsBroadcast creates.
            int signalsToAdd = 8; //Existing Internal and External signals;
            return signalsToAdd;
        }

        /// <summary>
        /// This function deletes all signals from a Broadcast.
        /// </summary>
        private void DeleteBroadcastSignals()
        {
            // Broadcast signals are those with neither a unit nor an OU; deleting from the highest
            // ConfigID keeps the remaining ids valid.
            List<SMObject> listToDelete = mExternal.SmObjects
                                                   .Where(x => x.UnitID == -1 && x.OUid == -1)
                                                   .ToList().OrderByDescending(x => x.ConfigID)
                                                   .ToList();
            foreach (SMObject tempUnitSignal in listToDelete)
            {
                DeleteObject(tempUnitSignal.ConfigID);
            }
        }

        /// <summary>
        /// Gets the the new unit configuration when a unit is added or deleted, no delete and recreate signals, just modify the index.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs tempEvent = (MyEventArgs)e;
            SMUnit tempSmUnit = new SMUnit((SMUnit)sender);
            int unitIndex = (int)tempEvent.Args[0];
            // Only the stored unit changes here; no signals are deleted or created.
            if (JalvirixSM.SMUnitsEqual(tempSmUnit, mExternal.UnitList[unitIndex]))
            {
                return;
            }
            mExternal.UnitList[unitIndex] = tempSmUnit;
            // Unlike AddRemoveUnit and ModifyUnit, this handler never refreshes the grid.
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Deletes the Signal structures of a given Unit.
        /// </summary>
        /// <param name="unit">SMUnit from wich the SMOBjects will be deleted</param>
        private void DeleteUnitSignals(SMUnit unit)
        {
            // Descending ConfigID order: each delete renumbers the objects behind it, so going
            // high to low leaves the ids still to be deleted unchanged.
            List<SMObject> listToDelete = mExternal.SmObjects
                                                    .Where(x => x.UnitID == unit.Index)
                                                    .ToList().OrderByDescending(x => x.ConfigID)
                                                    .ToList();
            // DeleteObject removes the same index from both lists, so the BACnet partner of each
            // SM object goes with it.
            foreach (SMObject tempUnitSignal in listToDelete)
            {
                DeleteObject(tempUnitSignal.ConfigID);
            }

        }

        /// <summary>
        /// Create the Signal structures of a given Unit.
        /// </summary>
        /// <param name="unit"></param>
        public void CreateUnitSignals(SMUnit unit)
        {
            // The insertion point keeps each unit's block after all blocks of lower unit indexes.
            int idToInsert = CalculteIdToInsert(unit.Index);
            // Example: if the lower blocks end at ConfigID 41 and the unit is an AHU, 18 objects
            // go into 42 to 59, and everything from 42 up moves by 18.
            int signalsToAdd = GetSignalsToAdd(unit);
            // Same gap-and-sort sequence as for broadcast signals. If only one protocol were
            // shifted, the two parallel lists would go out of step.
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            CreateSignalsWithParams(unit, idToInsert);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates one unit's BACnet objects, then its SM objects, in the same order. Position k of
        /// the internal list must describe the same signal as position k of the external list,
        /// because every other method indexes both lists with one index. The number of objects
        /// created per unit type must equal GetSignalsToAdd. For an IU both give 30.
        /// </summary>
        private void CreateSignalsWithParams(SMUnit unit, int configID = -1)
        {
            // With configID -1 the objects are appended at the end of the list; otherwise they
            // start at the slot that CreateUnitSignals opened.
            int idxConfig;
            // With an explicit configID the gap must already be open, because this method does not
            // shift any other object. Objects per type: IU 30, AHU 18, HE 20, HT 18, EHS 20 or 23
            // with its sensor, ERV 13, ERV+ 17, chiller 14.
            if (configID == -1)
                idxConfig = mInternal.BacObjects.Count;
            else
                idxConfig = configID;

            // The units code passed for temperature objects is the value of these signal
            // constants: 62 for Celsius and 64 for Fahrenheit. Renumbering SIG_BAC_SM_VENT_MODE_S
            // or SIG_BAC_SM_VENT_FANSPEED_S changes the units written for every temperature
            // object.
            int tempDiscUnits = SIG_BAC_SM_VENT_MODE_S;
            if (mExternal.TemperatureMode == SMTemperatureMode.FAHRENHEIT)
            {
                tempDiscUnits = SIG_BAC_SM_VENT_FANSPEED_S;
            }

            #region Internal
            //GENERAL
            Boolean isGeneralSignal = unit.Type != SmUnitType.ERV;
            // ERV units get no general On/Off or mode pair; every other type gets On/Off plus the
            // mode pair that fits its type.
            if (isGeneralSignal)
            {
                // On/Off is a BI/BO pair on binary table 2. Throughout this method S objects are
                // inputs (BI, MI, AI) and C objects are outputs (BO, MO, AO).
                CreateSMBacNetObject(unit, SIG_BAC_SM_ONOFF_S, -1, idxConfig++, BacnetType.BI, true, -1, 2, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_ONOFF_C, -1, idxConfig++, BacnetType.BO, true, -1, 2, false, false);
                // HT matches no case, so an HT unit gets On/Off but no mode pair.
                switch (unit.Type)
                {
                    case SmUnitType.IU:
                    case SmUnitType.AHU:
                        // State index 11 is the IU/AHU mode table. HE uses 8, EHS/ERV+ 9 and
                        // chiller 10; each is a seven-entry table padded with "-".
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_IUAHU_S, -1, idxConfig++, BacnetType.MI, true, -1, 11, false, false);
                        // The trailing 0 and 1 arguments on the mode and fan commands select the
                        // remapping conversions built in InitializeConversions with ids 0 and 1.
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_IUAHU_C, -1, idxConfig++, BacnetType.MO, true, -1, 11, false, false, 0);
                        break;
                    case SmUnitType.HE:
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_HE_S, -1, idxConfig++, BacnetType.MI, true, -1, 8, false, false);
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_HE_C, -1, idxConfig++, BacnetType.MO, true, -1, 8, false, false, 0);
                        break;
                    case SmUnitType.ERV_PLUS:
                    case SmUnitType.EHS:
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_EHSERVPLUS_S, -1, idxConfig++, BacnetType.MI, true, -1, 9, false, false);
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_EHSERVPLUS_C, -1, idxConfig++, BacnetType.MO, true, -1, 9, false, false, 0);
                        break;
                    case SmUnitType.CHILLER:
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_CHL_S, -1, idxConfig++, BacnetType.MI, true, -1, 10, false, false);
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_CHL_C, -1, idxConfig++, BacnetType.MO, true, -1, 10, false, false, 0);
                        break;
                    default:
                        break;
                }
            }
            //IU, AHU, EHS and ERV+ GENERAL
            if ((unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)))
            {
                // Every analog object in this method passes 0xFF as its state index. Temperature
                // objects take tempDiscUnits as their units.
                CreateSMBacNetObject(unit, SIG_BAC_SM_SETPOINT_S, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_SETPOINT_C, -1, idxConfig++, BacnetType.AO, true, tempDiscUnits, 0xFF, false, false);
            }
            //IU
            if (unit.Type == SmUnitType.IU)
            {
                // Fan speed uses multistate table 1 (Low, Mid, High, Auto), and only the command
                // carries conversion id 1. The vane pair is binary table 3.
                CreateSMBacNetObject(unit, SIG_BAC_SM_FANSPEED_S, -1, idxConfig++, BacnetType.MI, true, -1, 1, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_FANSPEED_C, -1, idxConfig++, BacnetType.MO, true, -1, 1, false, false, 1);
                CreateSMBacNetObject(unit, SIG_BAC_SM_AIRDIRECTIONUD_S, -1, idxConfig++, BacnetType.BI, true, -1, 3, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_AIRDIRECTIONUD_C, -1, idxConfig++, BacnetType.BO, true, -1, 3, false, false);
            }
            //IU, AHU, EHS and ERV+ GENERAL WITH SENSOR
            if ((unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)))
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_ROOMTEMP, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }
            //IU
            if (unit.Type == SmUnitType.IU)
            {
                // IU and AHU each get a cool and a heat discharge pair under separate signal
                // indexes, so their names, instance offsets and ranges differ.
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C, -1, idxConfig++, BacnetType.AO, true, tempDiscUnits, 0xFF, false, false);
            }
            //AHU
            else if (unit.Type == SmUnitType.AHU)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C, -1, idxConfig++, BacnetType.AO, true, tempDiscUnits, 0xFF, false, false);
            }
            //IU
            if (unit.Type == SmUnitType.IU)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C, -1, idxConfig++, BacnetType.AO, true, tempDiscUnits, 0xFF, false, false);
            }
            //AHU
            else if (unit.Type == SmUnitType.AHU)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C, -1, idxConfig++, BacnetType.AO, true, tempDiscUnits, 0xFF, false, false);
            }
            //IU AHU
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }
            // Every unit type gets the error code object, with units code 95.
            CreateSMBacNetObject(unit, SIG_BAC_SM_UNITERRORCODE, -1, idxConfig++, BacnetType.AI, true, 95, 0xFF, false, false);
            //CHILLER
            if (unit.Type == SmUnitType.CHILLER)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_ERROR_SLAVE_CHILLER, -1, idxConfig++, BacnetType.AI, true, 95, 0xFF, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_SLAVE_CHILLER_INERROR, -1, idxConfig++, BacnetType.AI, true, 95, 0xFF, false, false);
            }
            //IU AHU ERV ERV+
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                // Filter sign exists for IU, AHU, ERV and ERV+, but filter reset only for IU, ERV
                // and ERV+. An AHU therefore has the sign without a reset command.
                CreateSMBacNetObject(unit, SIG_BAC_SM_FILTERSIGN, -1, idxConfig++, BacnetType.BI, true, -1, 4, false, false);
            }
            //IU ERV ERV+
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_FILTERRESET, -1, idxConfig++, BacnetType.BO, true, -1, 5, false, false);
            }

            // Every unit type gets communication status, remote control restriction status and
            // command, and unit type.
            CreateSMBacNetObject(unit, SIG_BAC_SM_COMMSTATUS, -1, idxConfig++, BacnetType.MI, true, -1, 7, false, false);
            CreateSMBacNetObject(unit, SIG_BAC_SM_RCRESTRICTION_S, -1, idxConfig++, BacnetType.BI, true, -1, 6, false, false);
            CreateSMBacNetObject(unit, SIG_BAC_SM_RCRESTRICTION_C, -1, idxConfig++, BacnetType.BO, true, -1, 6, false, false);
            //IU
            if (unit.Type == SmUnitType.IU)
            {
                // Only an IU gets the buzzer object, a BO on binary table 7.
                CreateSMBacNetObject(unit, SIG_BAC_SM_BUZZERSOUND, -1, idxConfig++, BacnetType.BO, true, -1, 7, false, false);
            }
            // The unit type object uses multistate table 2, the nine-entry type list.
            CreateSMBacNetObject(unit, SIG_BAC_SM_UNIT_TYPE, -1, idxConfig++, BacnetType.MI, true, -1, 2, false, false);

            //HE HT EHS
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // HE, HT and EHS get hot-water On/Off on binary table 2.
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_ONOFF_S, -1, idxConfig++, BacnetType.BI, true, -1, 2, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_ONOFF_C, -1, idxConfig++, BacnetType.BO, true, -1, 2, false, false);
            }
            //HE HT
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                // HE and HT modes use table 3 (Eco, Standby, Power), and EHS uses table 4, which
                // adds Force.
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_MODE_HEHT_S, -1, idxConfig++, BacnetType.MI, true, -1, 3, false, false);
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_MODE_EHS_S, -1, idxConfig++, BacnetType.MI, true, -1, 4, false, false);
            }
            //HE HT
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_MODE_HEHT_C, -1, idxConfig++, BacnetType.MO, true, -1, 3, false, false);
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_MODE_EHT_C, -1, idxConfig++, BacnetType.MO, true, -1, 4, false, false);
            }
            //HE
            if (unit.Type == SmUnitType.HE)
            {
                // Each else-if chain picks at most one branch, so a unit gets at most one setpoint
                // status and one setpoint command.
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_SETPOINT_HE_S, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }
            //HT
            else if (unit.Type == SmUnitType.HT)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_SETPOINT_HT_S, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }
            //HE
            if (unit.Type == SmUnitType.HE)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_SETPOINT_HE_C, -1, idxConfig++, BacnetType.AO, true, tempDiscUnits, 0xFF, false, false);
            }
            //HT
            else if (unit.Type == SmUnitType.HT)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_SETPOINT_HT_C, -1, idxConfig++, BacnetType.AO, true, tempDiscUnits, 0xFF, false, false);
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C, -1, idxConfig++, BacnetType.AO, true, tempDiscUnits, 0xFF, false, false);
            }

            //HE HT EHS
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_CURRTEMP, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }
            //HE HT EHS
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATERIN_TEMP, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }
            //HE HT EHS
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_TEMP, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }
            //HE
            if (unit.Type == SmUnitType.HE)
            {
                // The water-out setpoint chain adds a chiller case, and the chiller's command is
                // followed by the average water-out temperature.
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_HE_S, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }
            //HT
            else if (unit.Type == SmUnitType.HT)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_HT_S, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_EHS_S, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }
            //CHILL
            else if (unit.Type == SmUnitType.CHILLER)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_S, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }
            //HE
            if (unit.Type == SmUnitType.HE)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_HE_C, -1, idxConfig++, BacnetType.AO, true, tempDiscUnits, 0xFF, false, false);
            }
            //HT
            else if (unit.Type == SmUnitType.HT)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_HT_C, -1, idxConfig++, BacnetType.AO, true, tempDiscUnits, 0xFF, false, false);
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_EHS_C, -1, idxConfig++, BacnetType.AO, true, tempDiscUnits, 0xFF, false, false);
            }
            //CHILL
            else if (unit.Type == SmUnitType.CHILLER)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_C, -1, idxConfig++, BacnetType.AO, true, tempDiscUnits, 0xFF, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_AVERAGE_TEMP, -1, idxConfig++, BacnetType.AI, true, tempDiscUnits, 0xFF, false, false);
            }


            //ERV ERV+
            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                // Ventilation mode uses table 5 and ventilation fan speed table 6. These commands
                // carry no conversion id.
                CreateSMBacNetObject(unit, SIG_BAC_SM_VENT_ONOFF_S, -1, idxConfig++, BacnetType.BI, true, -1, 2, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_VENT_ONOFF_C, -1, idxConfig++, BacnetType.BO, true, -1, 2, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_VENT_MODE_S, -1, idxConfig++, BacnetType.MI, true, -1, 5, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_VENT_MODE_C, -1, idxConfig++, BacnetType.MO, true, -1, 5, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_VENT_FANSPEED_S, -1, idxConfig++, BacnetType.MI, true, -1, 6, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_VENT_FANSPEED_C, -1, idxConfig++, BacnetType.MO, true, -1, 6, false, false);
            }

            //IU
            if (unit.Type == SmUnitType.IU)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WINDFREE_S, -1, idxConfig++, BacnetType.BI, true, -1, 1, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_WINDFREE_C, -1, idxConfig++, BacnetType.BO, true, -1, 1, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_AIRCLEAN_S, -1, idxConfig++, BacnetType.BI, true, -1, 1, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_AIRCLEAN_C, -1, idxConfig++, BacnetType.BO, true, -1, 1, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_360CST_S, -1, idxConfig++, BacnetType.MI, true, -1, 1, false, false);
                // The last object takes idxConfig without incrementing, because nothing follows
                // it.
                CreateSMBacNetObject(unit, SIG_BAC_SM_360CST_C, -1, idxConfig, BacnetType.MO, true, -1, 1, false, false);
            }
            #endregion
            #region External
            // External objects restart from the same first ConfigID as the internal ones, so each
            // pair shares a ConfigID.
            int idxSignals;
            if (configID == -1)
                idxSignals = mExternal.SmObjects.Count;
            else
                idxSignals = configID;

            //GENERAL
            if (unit.Type != SmUnitType.ERV)
            {
                // The state index given to each internal object selects an entry in the tables
                // from InitializeStateTexts. Binary objects use BinaryStateValues and multistate
                // objects use MultiStateValues, so the same number can mean different tables.
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 0, SIG_BAC_SM_ONOFF_S, -1, -1, false);
                // Each external call passes the ConfigID twice and the unit Index, and names the
                // signal with the same constant its internal partner used. Status objects pass
                // true in the sixth argument where commands pass false.
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 0, SIG_BAC_SM_ONOFF_C, -1, -1, false);
                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                {
                    // Mode and fan status pass 0 and 1 with true as their last two arguments.
                    // These are the same numbers the internal command objects use as conversion
                    // ids.
                    mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 1, SIG_BAC_SM_MODE_IUAHU_S, -1, 0, true);
                    mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 1, SIG_BAC_SM_MODE_IUAHU_C, -1, -1, false);
                }
                else if (unit.Type == SmUnitType.HE)
                {
                    mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 1, SIG_BAC_SM_MODE_HE_S, -1, 0, true);
                    mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 1, SIG_BAC_SM_MODE_HE_C, -1, -1, false);
                }
                else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                {
                    mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 1, SIG_BAC_SM_MODE_EHSERVPLUS_S, -1, 0, true);
                    mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 1, SIG_BAC_SM_MODE_EHSERVPLUS_C, -1, -1, false);
                }
                else if (unit.Type == SmUnitType.CHILLER)
                {
                    mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 1, SIG_BAC_SM_MODE_CHL_S, -1, 0, true);
                    mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 1, SIG_BAC_SM_MODE_CHL_C, -1, -1, false);
                }
            }
            //IU AHU EHS IR ERV+
            if ((unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)))
            {
                // The seventh argument is a number shared by both members of a pair. It runs from
                // 0 for On/Off, 1 mode and 2 setpoint up to 34 for 360 CST.
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 2, SIG_BAC_SM_SETPOINT_S, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 2, SIG_BAC_SM_SETPOINT_C, -1, -1, false);
            }
            //IU
            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 3, SIG_BAC_SM_FANSPEED_S, -1, 1, true);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 3, SIG_BAC_SM_FANSPEED_C, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 4, SIG_BAC_SM_AIRDIRECTIONUD_S, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 4, SIG_BAC_SM_AIRDIRECTIONUD_C, -1, -1, false);
            }
            //IU AHU EHS IR ERV+
            if ((unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)))
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 5, SIG_BAC_SM_ROOMTEMP, -1, -1, false);
            }
            //IU
            if (unit.Type == SmUnitType.IU)
            {
                // IU and AHU discharge pairs share 6 for cool and 7 for heat, and the signal
                // constant tells the families apart.
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 6, SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 6, SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C, -1, -1, false);
            }
            //AHU
            else if (unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 6, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 6, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C, -1, -1, false);
            }
            //IU
            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 7, SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 7, SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C, -1, -1, false);
            }
            //AHU
            else if (unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 7, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 7, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C, -1, -1, false);
            }
            //IU AHU
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 8, SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP, -1, -1, false);
            }
            // Unit error code, communication status, remote control restriction and unit type are
            // created for every type, matching the internal block.
            mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 9, SIG_BAC_SM_UNITERRORCODE, -1, -1, false);
            //CHILLER
            if (unit.Type == SmUnitType.CHILLER)
            {
                // The two slave-chiller objects are both status objects, numbered 10 and 11.
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 10, SIG_BAC_SM_ERROR_SLAVE_CHILLER, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 11, SIG_BAC_SM_SLAVE_CHILLER_INERROR, -1, -1, false);
            }
            //IU AHU ERV ERV+
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 12, SIG_BAC_SM_FILTERSIGN, -1, -1, false);
            }
            //IU ERV ERV+
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 13, SIG_BAC_SM_FILTERRESET, -1, -1, false);
            }

            mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 14, SIG_BAC_SM_COMMSTATUS, -1, -1, false);
            mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 15, SIG_BAC_SM_RCRESTRICTION_S, -1, -1, false);
            mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 15, SIG_BAC_SM_RCRESTRICTION_C, -1, -1, false);
            //IU
            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 16, SIG_BAC_SM_BUZZERSOUND, -1, -1, false);
            }
            mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 17, SIG_BAC_SM_UNIT_TYPE, -1, -1, false);

            //HE HT EHS
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // Hot-water On/Off is 18, and the hot-water mode pairs of HE, HT and EHS share 19.
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 18, SIG_BAC_SM_HOTWATER_ONOFF_S, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 18, SIG_BAC_SM_HOTWATER_ONOFF_C, -1, -1, false);
            }
            //HE HT
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 19, SIG_BAC_SM_HOTWATER_MODE_HEHT_S, -1, -1, false);
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 19, SIG_BAC_SM_HOTWATER_MODE_EHS_S, -1, -1, false);
            }
            //HE HT
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 19, SIG_BAC_SM_HOTWATER_MODE_HEHT_C, -1, -1, false);
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 19, SIG_BAC_SM_HOTWATER_MODE_EHT_C, -1, -1, false);
            }
            //HE
            if (unit.Type == SmUnitType.HE)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 20, SIG_BAC_SM_HOTWATER_SETPOINT_HE_S, -1, -1, false);
            }
            //HT
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 20, SIG_BAC_SM_HOTWATER_SETPOINT_HT_S, -1, -1, false);
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 20, SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S, -1, -1, false);
            }
            //HE
            if (unit.Type == SmUnitType.HE)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 20, SIG_BAC_SM_HOTWATER_SETPOINT_HE_C, -1, -1, false);
            }
            //HT
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 20, SIG_BAC_SM_HOTWATER_SETPOINT_HT_C, -1, -1, false);
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 20, SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C, -1, -1, false);
            }
            //HE HT EHS
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 21, SIG_BAC_SM_HOTWATER_CURRTEMP, -1, -1, false);
            }
            //HE HT EHS
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 22, SIG_BAC_SM_WATERIN_TEMP, -1, -1, false);
            }
            //HE HT EHS
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 23, SIG_BAC_SM_WATEROUT_TEMP, -1, -1, false);
            }
            //HE
            if (unit.Type == SmUnitType.HE)
            {
                // The water-out setpoints of all four types share 24, and the chiller's average
                // temperature is 25.
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 24, SIG_BAC_SM_WATEROUT_SETPOINT_HE_S, -1, -1, false);
            }
            //HT
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 24, SIG_BAC_SM_WATEROUT_SETPOINT_HT_S, -1, -1, false);
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 24, SIG_BAC_SM_WATEROUT_SETPOINT_EHS_S, -1, -1, false);
            }
            //CHILLER
            else if (unit.Type == SmUnitType.CHILLER)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 24, SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_S, -1, -1, false);
            }
            //HE
            if (unit.Type == SmUnitType.HE)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 24, SIG_BAC_SM_WATEROUT_SETPOINT_HE_C, -1, -1, false);
            }
            //HT
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 24, SIG_BAC_SM_WATEROUT_SETPOINT_HT_C, -1, -1, false);
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 24, SIG_BAC_SM_WATEROUT_SETPOINT_EHS_C, -1, -1, false);
            }
            //CHILLER
            else if (unit.Type == SmUnitType.CHILLER)
            {
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 24, SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_C, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 25, SIG_BAC_SM_WATEROUT_AVERAGE_TEMP, -1, -1, false);
            }
            //ERV ERV+
            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                // The ventilation pairs use 26, 27 and 28.
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 26, SIG_BAC_SM_VENT_ONOFF_S, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 26, SIG_BAC_SM_VENT_ONOFF_C, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 27, SIG_BAC_SM_VENT_MODE_S, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 27, SIG_BAC_SM_VENT_MODE_C, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 28, SIG_BAC_SM_VENT_FANSPEED_S, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 28, SIG_BAC_SM_VENT_FANSPEED_C, -1, -1, false);
            }
            //IU
            if (unit.Type == SmUnitType.IU)
            {
                // The IU extras use 33 for WindFree, 32 for air clean and 34 for 360 CST. Numbers
                // 29 to 31 are not passed anywhere in this method.
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 33, SIG_BAC_SM_WINDFREE_S, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 33, SIG_BAC_SM_WINDFREE_C, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 32, SIG_BAC_SM_AIRCLEAN_S, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, false, 32, SIG_BAC_SM_AIRCLEAN_C, -1, -1, false);
                mExternal.CreateSMObject(idxSignals, idxSignals++, unit.Index, false, true, true, 34, SIG_BAC_SM_360CST_S, -1, -1, false);
                // No increment on the last object, matching the internal block.
                mExternal.CreateSMObject(idxSignals, idxSignals, unit.Index, false, true, false, 34, SIG_BAC_SM_360CST_C, -1, -1, false);
            }
            #endregion
        }

        /// <summary>
        /// BACNIBUC-1014:
        /// Function to create and add the Signals of the Broadcast
        /// </summary>
        /// <param name="position">The position where the signals will be added.</param>
        private void CreateSignalsWithParamsBroadcast(int position)
        {
            // Broadcast objects start at the given position, or are appended when it is -1.
            int idxConfig;
            // With position -1 the objects are appended after the current last object.
            if (position == -1)
                idxConfig = mInternal.BacObjects.Count;
            else
                idxConfig = position; 

            // Same units selection as for unit signals. It reuses the values of the signal
            // constants, 62 for Celsius and 64 for Fahrenheit.
            int temperatureDescription = SIG_BAC_SM_VENT_MODE_S;
            // Only the setpoint below uses this units value; every other broadcast object passes
            // -1.
            if (mExternal.TemperatureMode == SMTemperatureMode.FAHRENHEIT)
            {
                temperatureDescription = SIG_BAC_SM_VENT_FANSPEED_S;
            }
            
            #region Internal
            // Broadcast objects pass a null unit, so names and instances come from the broadcast
            // switches. They also pass true for both the virtual and the general flags.
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_ONOFF, -1, idxConfig++, BacnetType.BO, true, -1, 2, true, true);
            // Mode uses multistate table 0 with conversion 0, and fan speed uses table 1 with
            // conversion 1, the same remappings as the unit commands.
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_MODE, -1, idxConfig++, BacnetType.MO, true, -1, 0, true, true, 0);
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_FANSPEED, -1, idxConfig++, BacnetType.MO, true, -1, 1, true, true, 1);
            // The signal index here is the literal 3, the value of SIG_BAC_SM_GLOBAL_VANEPOS. The
            // state index is that constant, 3, which selects binary table 3 (Swing Off, Swing On).
            CreateSMBacNetObject(null, 3, -1, idxConfig++, BacnetType.BO, true, -1, SIG_BAC_SM_GLOBAL_VANEPOS, true, true);
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_SETPOINT, -1, idxConfig++, BacnetType.AO, true, temperatureDescription, 0xFF, true, true);
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_VENT, -1, idxConfig++, BacnetType.BO, true, -1, 2, true, true);
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_HOTWATER, -1, idxConfig++, BacnetType.BO, true, -1, 2, true, true);
            // The last object takes idxConfig without incrementing; this is the eighth object, at
            // position + 7.
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_OU_ADDR_ERR, -1, idxConfig, BacnetType.BI, true, -1, -1, true, true);

            // Reset so the external objects reuse the same ConfigIDs as their internal partners.
            if (position == -1)
                idxConfig = mInternal.BacObjects.Count;
            else
                idxConfig = position;

            #endregion
            #region External
            // External broadcast objects follow the same order as the internal ones above, so the
            // pairs match index by index.
            mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 1, SIG_BAC_SM_GLOBAL_ONOFF, -1, -1, false);
            // Unit -1 and true in the fourth argument mark these as broadcast objects. The seventh
            // argument runs 1 to 7 for the first seven objects.
            mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 2, SIG_BAC_SM_GLOBAL_MODE, -1, -1, false);
            mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 3, SIG_BAC_SM_GLOBAL_FANSPEED, -1, -1, false);
            mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 4, SIG_BAC_SM_GLOBAL_VANEPOS, -1, -1, false);
            mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 5, SIG_BAC_SM_GLOBAL_SETPOINT, -1, -1, false);
            mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 6, SIG_BAC_SM_GLOBAL_VENT, -1, -1, false);
            mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 7, SIG_BAC_SM_GLOBAL_HOTWATER, -1, -1, false);
            // The address error object is the only broadcast object with true in the sixth
            // argument and 0 in the seventh, matching its being the only input of the block.
            mExternal.CreateSMObject(idxConfig, idxConfig, -1, true, true, true, 0, SIG_BAC_SM_GLOBAL_OU_ADDR_ERR, -1, -1, false);
            #endregion
        }

        /// <summary>
        /// This function creates a BacnetObject with given parameters.
        /// </summary>
        /// <param name="unit">SMUnit related to the signal</param>
        /// <param name="idxSignal">Signal index in relative signal table</param>
        /// <param name="idxConfigOffset">Index # in the signal table of ALL units</param>
        /// <param name="type">Signal type <see cref="QuameTix.Protocols.BAC.BacnetType"/></param>
        /// <param name="enabled">Enabled signal</param>
        /// <param name="units">Signal Measure units</param>
        /// <param name="stateIndex"></param>
        /// <param name="isVirtual"></param>
        /// <param name="isGeneral"></param>
        private void CreateSMBacNetObject(SMUnit unit, int idxSignal, int ouIndex, int idxConfigOffset, BacnetType type, bool enabled, int units, int stateIndex, bool isVirtual, bool isGeneral, Int32 conversionID = -1, bool conversionInverted = false)
        {
            // A null unit maps to unit index -1, the key used for broadcast and OU signals in the
            // address store.
            int unitIndex = (unit != null ? unit.Index : -1);
            // The active flag comes from the address store, so a signal deleted and re-created
            // keeps the enabled state the user last saved for it.
            bool tempEnabled = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, unitIndex, ouIndex, -1);
            // The name and instance are built with OU index -1 even when ouIndex is given. Only
            // the allowed-values lookup uses ouIndex.
            mInternal.CreateBacNetObject(GetBACNameFromIndex(unit, idxSignal, -1), type, tempEnabled, units, stateIndex, 
                -1, -1, idxConfigOffset, idxConfigOffset, isVirtual, true, 
                GetBACInstanceFromSMUnit(unit, idxSignal, -1), -1, 
                isGeneral, GetAllowedValues(isGeneral, (ouIndex != -1), idxSignal, mExternal.TemperatureMode),
                    conversionID, conversionInverted);
        }

        private int GetBACInstanceFromSMUnit(SMUnit unit, int signalIndex = 0, int ouIndex = -1)
        {
            int tempUnitIndex = unit == null ? -1 : unit.Index;
            // A stored address is used only in CUSTOM mode and only when the store holds an entry
            // for this signal, unit and OU. Otherwise the computed instance is used, even in
            // CUSTOM mode.
            if (mInternal.InstanceMode == BacInstanceMode.CUSTOM &&
                AddressesStorer.Contains(signalIndex, tempUnitIndex, ouIndex, -1, true)) {
                // The stored text must be integer text; Convert.ToInt32 throws FormatException for
                // anything else.
                return Convert.ToInt32(AddressesStorer.GetAddress(signalIndex, tempUnitIndex, ouIndex, -1));
            }
            else {
                // A non-null unit decides the instance, even when ouIndex is also given.
                if (unit != null)
                {
                    int bacInstance;
                    switch (signalIndex)
                    {
                        // The same offset appears on signals of different BACnet types. ONOFF_S is
                        // BI 0 and ONOFF_C is BO 0, so a status and its command can share a
                        // number. For unit index 0, instances run from 100 to 113.
                        case SIG_BAC_SM_ONOFF_S:
                            bacInstance = 0; break;
                        case SIG_BAC_SM_ONOFF_C:
                            bacInstance = 0; break;
                        case SIG_BAC_SM_MODE_IUAHU_S:
                            bacInstance = 0; break;
                        case SIG_BAC_SM_MODE_HE_S:
                            bacInstance = 0; break;
                        case SIG_BAC_SM_MODE_EHSERVPLUS_S:
                            bacInstance = 0; break;
                        case SIG_BAC_SM_MODE_CHL_S:
                            bacInstance = 0; break;
                        case SIG_BAC_SM_MODE_IUAHU_C:
                            bacInstance = 0; break;
                        case SIG_BAC_SM_MODE_HE_C:
                            bacInstance = 0; break;
                        case SIG_BAC_SM_MODE_EHSERVPLUS_C:
                            bacInstance = 0; break;
                        case SIG_BAC_SM_MODE_CHL_C:
                            bacInstance = 0; break;
                        case SIG_BAC_SM_SETPOINT_S:
                            bacInstance = 0; break;
                        case SIG_BAC_SM_SETPOINT_C:
                            bacInstance = 0; break;
                        case SIG_BAC_SM_FANSPEED_S:
                            bacInstance = 1; break;
                        case SIG_BAC_SM_FANSPEED_C:
                            bacInstance = 1; break;
                        case SIG_BAC_SM_AIRDIRECTIONUD_S:
                            bacInstance = 1; break;
                        case SIG_BAC_SM_AIRDIRECTIONUD_C:
                            bacInstance = 1; break;
                        case SIG_BAC_SM_ROOMTEMP:
                            bacInstance = 1; break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S:
                            bacInstance = 2; break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C:
                            bacInstance = 1; break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S:
                            bacInstance = 2; break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C:
                            bacInstance = 1; break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S:
                            bacInstance = 3; break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C:
                            bacInstance = 2; break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S:
                            bacInstance = 3; break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C:
                            bacInstance = 2; break;
                        case SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP:
                            bacInstance = 4; break;
                        case SIG_BAC_SM_UNITERRORCODE:
                            bacInstance = 5; break;
                        case SIG_BAC_SM_ERROR_SLAVE_CHILLER:
                            bacInstance = 6; break;
                        case SIG_BAC_SM_SLAVE_CHILLER_INERROR:
                            bacInstance = 7; break;
                        case SIG_BAC_SM_FILTERSIGN:
                            bacInstance = 2; break;
                        case SIG_BAC_SM_FILTERRESET:
                            bacInstance = 2; break;
                        case SIG_BAC_SM_COMMSTATUS:
                            bacInstance = 2; break;
                        case SIG_BAC_SM_RCRESTRICTION_S:
                            bacInstance = 3; break;
                        case SIG_BAC_SM_RCRESTRICTION_C:
                            bacInstance = 3; break;
                        case SIG_BAC_SM_BUZZERSOUND:
                            bacInstance = 4; break;
                        case SIG_BAC_SM_UNIT_TYPE:
                            bacInstance = 3; break;
                        case SIG_BAC_SM_HOTWATER_ONOFF_S:
                            bacInstance = 4; break;
                        case SIG_BAC_SM_HOTWATER_ONOFF_C:
                            bacInstance = 5; break;
                        case SIG_BAC_SM_HOTWATER_MODE_HEHT_S:
                            bacInstance = 4; break;
                        case SIG_BAC_SM_HOTWATER_MODE_EHS_S:
                            bacInstance = 4; break;
                        case SIG_BAC_SM_HOTWATER_MODE_HEHT_C:
                            bacInstance = 2; break;
                        case SIG_BAC_SM_HOTWATER_MODE_EHT_C:
                            bacInstance = 2; break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HE_S:
                            bacInstance = 8; break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HT_S:
                            bacInstance = 8; break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S:
                            bacInstance = 8; break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HE_C:
                            bacInstance = 3; break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HT_C:
                            bacInstance = 3; break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C:
                            bacInstance = 3; break;
                        case SIG_BAC_SM_HOTWATER_CURRTEMP:
                            bacInstance = 9; break;
                        case SIG_BAC_SM_WATERIN_TEMP:
                            bacInstance = 10; break;
                        case SIG_BAC_SM_WATEROUT_TEMP:
                            bacInstance = 11; break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HE_S:
                            bacInstance = 12; break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HT_S:
                            bacInstance = 12; break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_EHS_S:
                            bacInstance = 12; break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_S:
                            bacInstance = 12; break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HE_C:
                            bacInstance = 4; break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HT_C:
                            bacInstance = 4; break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_EHS_C:
                            bacInstance = 4; break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_C:
                            bacInstance = 4; break;
                        case SIG_BAC_SM_WATEROUT_AVERAGE_TEMP:
                            bacInstance = 13; break;
                        case SIG_BAC_SM_VENT_ONOFF_S:
                            bacInstance = 5; break;
                        case SIG_BAC_SM_VENT_ONOFF_C:
                            bacInstance = 6; break;
                        case SIG_BAC_SM_VENT_MODE_S:
                            bacInstance = 5; break;
                        case SIG_BAC_SM_VENT_MODE_C:
                            bacInstance = 3; break;
                        case SIG_BAC_SM_VENT_FANSPEED_S:
                            bacInstance = 6; break;
                        case SIG_BAC_SM_VENT_FANSPEED_C:
                            bacInstance = 4; break;
                        case SIG_BAC_SM_WINDFREE_S:
                            bacInstance = 6; break;
                        case SIG_BAC_SM_WINDFREE_C:
                            bacInstance = 7; break;
                        case SIG_BAC_SM_AIRCLEAN_S:
                            bacInstance = 7; break;
                        case SIG_BAC_SM_AIRCLEAN_C:
                            bacInstance = 8; break;
                        case SIG_BAC_SM_360CST_S:
                            bacInstance = 7; break;
                        case SIG_BAC_SM_360CST_C:
                            bacInstance = 5; break;
                        default:
                            // Signal indexes not listed fall back to offset 0.
                            bacInstance = 0; break;
                    }
                    // Instance is (unit index + 1) * 100 plus the per-signal offset from the
                    // switch. For example, unit index 2 with SIG_BAC_SM_FANSPEED_S (offset 1)
                    // gives 301. Unit indexes below 0 or offsets of 100 or more would overlap the
                    // next unit's block.
                    return ((unit.Index + 1) * 100) + bacInstance;
                }
                else if (ouIndex != -1)
                {
                    // OU signals use the OU index itself as their instance. OU 3 gets instance 3.
                    return ouIndex;
                }
                else
                {
                    // Broadcast signals, which have no unit and no OU, get small fixed instances
                    // per signal.
                    switch (signalIndex)
                    {
                        case SIG_BAC_SM_GLOBAL_ONOFF:
                            return 0;
                        case SIG_BAC_SM_GLOBAL_MODE:
                            return 0;
                        case SIG_BAC_SM_GLOBAL_FANSPEED:
                            return 1;
                        case SIG_BAC_SM_GLOBAL_VANEPOS:
                            return 1;
                        case SIG_BAC_SM_GLOBAL_SETPOINT:
                            return 0;
                        case SIG_BAC_SM_GLOBAL_VENT:
                            return 2;
                        case SIG_BAC_SM_GLOBAL_HOTWATER:
                            return 3;
                        case SIG_BAC_SM_GLOBAL_OU_ADDR_ERR:
                            return 16;
                        default:
                            return 0;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the BACNet object name and returns it
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="signalSpecIndex"></param>
        /// <param name="outdoorIndex"></param>
        /// <returns></returns>
        private string GetBACNameFromIndex(SMUnit unit, int signalSpecIndex, int outdoorIndex = -1)
        {
            // A non-null unit always yields a unit name, whatever outdoorIndex is. The prefix uses
            // OutdoorUnit and IndoorUnit, while instances use Index.
            if (unit != null)
            {
                // Name prefix is the outdoor and indoor numbers, each padded to two digits.
                // OutdoorUnit 1 with IndoorUnit 5 gives "O01U05", so On/Off status becomes
                // "O01U05_On/Off_S".
                String prefix = "O" + unit.OutdoorUnit.ToString("00") + "U"
                    + unit.IndoorUnit.ToString("00");
                // Example: OutdoorUnit 12 and IndoorUnit 3 give "O12U03". "00" pads to at least
                // two digits and never truncates, so 100 gives "100".
                switch (signalSpecIndex)
                {
                    case SIG_BAC_SM_ONOFF_S:
                        return prefix + "_On/Off_S";
                    case SIG_BAC_SM_ONOFF_C:
                        return prefix + "_On/Off_C";
                    case SIG_BAC_SM_MODE_IUAHU_S:
                        return prefix + "_Mode IU/AHU_S";
                    case SIG_BAC_SM_MODE_HE_S:
                        return prefix + "_Mode HE_S";
                    case SIG_BAC_SM_MODE_EHSERVPLUS_S:
                        return prefix + "_Mode EHS/ERV+_S";
                    case SIG_BAC_SM_MODE_CHL_S:
                        return prefix + "_Mode CHILLER_S";
                    case SIG_BAC_SM_MODE_IUAHU_C:
                        return prefix + "_Mode IU/AHU_C";
                    case SIG_BAC_SM_MODE_HE_C:
                        return prefix + "_Mode HE_C";
                    case SIG_BAC_SM_MODE_EHSERVPLUS_C:
                        return prefix + "_Mode EHS/ERV+_C";
                    case SIG_BAC_SM_MODE_CHL_C:
                        return prefix + "_Mode CHILLER_C";
                    case SIG_BAC_SM_SETPOINT_S:
                        return prefix + "_Setpoint_S";
                    case SIG_BAC_SM_SETPOINT_C:
                        return prefix + "_Setpoint_C";
                    case SIG_BAC_SM_FANSPEED_S:
                        return prefix + "_FanSpeed_S";
                    case SIG_BAC_SM_FANSPEED_C:
                        return prefix + "_FanSpeed_C";
                    case SIG_BAC_SM_AIRDIRECTIONUD_S:
                        return prefix + "_Vane position swing_S";
                    case SIG_BAC_SM_AIRDIRECTIONUD_C:
                        return prefix + "_Vane position swing_C";
                    case SIG_BAC_SM_ROOMTEMP:
                        return prefix + "_Room_Temperature";
                    case SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S:
                        return prefix + "_Disch.Setpoint Cool IU_S";
                    case SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C:
                        return prefix + "_Disch.Setpoint Cool IU_C";
                    case SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S:
                        return prefix + "_Disch.Setpoint Cool AHU_S";
                    case SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C:
                        return prefix + "_Disch.Setpoint Cool AHU_C";
                    case SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S:
                        return prefix + "_Disch.Setpoint Heat IU_S";
                    case SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C:
                        return prefix + "_Disch.Setpoint Heat IU_C";
                    case SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S:
                        return prefix + "_Disch.Setpoint Heat AHU_S";
                    case SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C:
                        return prefix + "_Disch.Setpoint Heat AHU_C";
                    case SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP:
                        return prefix + "_Disch. Current Temp.";
                    case SIG_BAC_SM_UNITERRORCODE:
                        return prefix + "_Unit Error code";
                    case SIG_BAC_SM_ERROR_SLAVE_CHILLER:
                        return prefix + "_Error Slave Chiller Unit";
                    case SIG_BAC_SM_SLAVE_CHILLER_INERROR:
                        return prefix + "_Slave Chiller in Error";
                    case SIG_BAC_SM_FILTERSIGN:
                        return prefix + "_FilterSign";
                    case SIG_BAC_SM_FILTERRESET:
                        return prefix + "_FilterReset";
                    case SIG_BAC_SM_COMMSTATUS:
                        return prefix + "_Communication Status";
                    case SIG_BAC_SM_RCRESTRICTION_S:
                        return prefix + "_RC Restriction_S";
                    case SIG_BAC_SM_RCRESTRICTION_C:
                        return prefix + "_RC Restriction_C";
                    case SIG_BAC_SM_BUZZERSOUND:
                        return prefix + "_Buzzer Sound";
                    case SIG_BAC_SM_UNIT_TYPE:
                        return prefix + "_Unit type";
                    case SIG_BAC_SM_HOTWATER_ONOFF_S:
                        return prefix + "_HotWater On/Off_S";
                    case SIG_BAC_SM_HOTWATER_ONOFF_C:
                        return prefix + "_HotWater On/Off_C";
                    case SIG_BAC_SM_HOTWATER_MODE_HEHT_S:
                        return prefix + "_HotWater Mode HE/HT_S";
                    case SIG_BAC_SM_HOTWATER_MODE_EHS_S:
                        return prefix + "_HotWater Mode EHS_S";
                    case SIG_BAC_SM_HOTWATER_MODE_HEHT_C:
                        return prefix + "_HotWater Mode HE/HT_C";
                    case SIG_BAC_SM_HOTWATER_MODE_EHT_C:
                        return prefix + "_HotWater Mode EHS_C";
                    case SIG_BAC_SM_HOTWATER_SETPOINT_HE_S:
                        return prefix + "_HotWater Setpoint HE_S";
                    case SIG_BAC_SM_HOTWATER_SETPOINT_HT_S:
                        return prefix + "_HotWater Setpoint HT_S";
                    case SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S:
                        return prefix + "_HotWater Setpoint EHS_S";
                    case SIG_BAC_SM_HOTWATER_SETPOINT_HE_C:
                        return prefix + "_HotWater Setpoint HE_C";
                    case SIG_BAC_SM_HOTWATER_SETPOINT_HT_C:
                        return prefix + "_HotWater Setpoint HT_C";
                    case SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C:
                        return prefix + "_HotWater Setpoint EHS_C";
                    case SIG_BAC_SM_HOTWATER_CURRTEMP:
                        return prefix + "_HotWater Current Temp.";
                    case SIG_BAC_SM_WATERIN_TEMP:
                        return prefix + "_WaterIn Temperature";
                    case SIG_BAC_SM_WATEROUT_TEMP:
                        return prefix + "_WaterOut Temperature";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_HE_S:
                        return prefix + "_WaterOut Setpoint HE_S";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_HT_S:
                        return prefix + "_WaterOut Setpoint HT_S";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_EHS_S:
                        return prefix + "_WaterOut Setpoint EHS_S";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_S:
                        return prefix + "_WaterOut Setpoint CHILL_S";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_HE_C:
                        return prefix + "_WaterOut Setpoint HE_C";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_HT_C:
                        return prefix + "_WaterOut Setpoint HT_C";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_EHS_C:
                        return prefix + "_WaterOut Setpoint EHS_C";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_C:
                        return prefix + "_WaterOut Setpoint CHILL_C";
                    case SIG_BAC_SM_WATEROUT_AVERAGE_TEMP:
                        return prefix + "_Water Out Average Temp.";
                    case SIG_BAC_SM_VENT_ONOFF_S:
                        return prefix + "_Vent. On/Off_S";
                    case SIG_BAC_SM_VENT_ONOFF_C:
                        return prefix + "_Vent. On/Off_C";
                    case SIG_BAC_SM_VENT_MODE_S:
                        return prefix + "_Vent. Mode_S";
                    case SIG_BAC_SM_VENT_MODE_C:
                        return prefix + "_Vent. Mode_C";
                    case SIG_BAC_SM_VENT_FANSPEED_S:
                        return prefix + "_Vent. FanSpeed_S";
                    case SIG_BAC_SM_VENT_FANSPEED_C:
                        return prefix + "_Vent. FanSpeed_C";
                    case SIG_BAC_SM_WINDFREE_S:
                        return prefix + "_WindFree_S";
                    case SIG_BAC_SM_WINDFREE_C:
                        return prefix + "_WindFree_C";
                    case SIG_BAC_SM_AIRCLEAN_S:
                        return prefix + "_Air Clean_S";
                    case SIG_BAC_SM_AIRCLEAN_C:
                        return prefix + "_Air Clean_C";
                    case SIG_BAC_SM_360CST_S:
                        return prefix + "_360 CST Air Flow_S";
                    case SIG_BAC_SM_360CST_C:
                        return prefix + "_360 CST Air Flow_C";
                    default:
                        break;
                }
            }
            else if (outdoorIndex != -1)
            {
                // OU names carry only the padded OU number. OU 2 gives "O02_Communication Error
                // OU".
                String prefix = "O" + outdoorIndex.ToString("00");
                switch (signalSpecIndex)
                {
                    case SIG_BAC_SM_OU_COMMERR:
                        return prefix + "_Communication Error OU";
                    default:
                        break;
                }
            }
            else
            {
                // With no unit and outdoorIndex -1, the index is read as a broadcast signal.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_SM_GLOBAL_ONOFF:
                        return "On/Off (all units)";
                    case SIG_BAC_SM_GLOBAL_MODE:
                        return "Mode (all units)";
                    case SIG_BAC_SM_GLOBAL_FANSPEED:
                        return "FanSpeed (all units)";
                    case SIG_BAC_SM_GLOBAL_VANEPOS:
                        return "Vane position swing (all units)";
                    case SIG_BAC_SM_GLOBAL_SETPOINT:
                        return "Temperature Setpoint (all units)";
                    case SIG_BAC_SM_GLOBAL_VENT:
                        return "Vent. On/Off (all units)";
                    case SIG_BAC_SM_GLOBAL_HOTWATER:
                        return "Hot Water On/Off (all units)";
                    case SIG_BAC_SM_GLOBAL_OU_ADDR_ERR:
                        return "OU Addressing Error";
                    default:
                        break;
                }
            }
            // An unknown signal index, or an OU or broadcast index outside its switch, yields an
            // empty name.
            return "";
        }

        /// <summary>
        /// This function returns the number of signals to add when creating a new Unit
        /// </summary>
        /// <returns>The number of signals to add based on a unit type</returns>
        private int GetSignalsToAdd(SMUnit unit)
        {
            // The count must equal the number of objects CreateSignalsWithParams makes for the
            // same unit, because CreateUnitSignals shifts later ConfigIDs by exactly this amount.
            // Any signal added to one method needs a matching entry here.
            int signalsToAdd = 0; //Existing general signals;
            // Example for an AHU: 2 On/Off, 2 mode, 2 setpoint, 1 room temperature, 4 discharge, 1
            // current temperature, 1 error code, 1 filter sign, 3 status objects and 1 unit type,
            // total 18.
            if (unit.Type != SmUnitType.ERV)
            {
                // Non-ERV units: 2 for On/Off, then 1 for mode status and 1 for mode command,
                // split across the two type chains below.
                signalsToAdd += 2; //Existing On/Off general signals;
                if (unit.Type == SmUnitType.IU)
                {
                    signalsToAdd += 1; //This Addr Mode
                }
                else if (unit.Type == SmUnitType.AHU)
                {
                    signalsToAdd += 1; //This Addr Mode
                }
                else if (unit.Type == SmUnitType.HE)
                {
                    signalsToAdd += 1; //This Addr Mode
                }
                else if (unit.Type == SmUnitType.EHS)
                {
                    signalsToAdd += 1; //This Addr Mode
                }
                else if (unit.Type == SmUnitType.ERV_PLUS)
                {
                    signalsToAdd += 1; //This Addr Mode
                }
                else if (unit.Type == SmUnitType.CHILLER)
                {
                    signalsToAdd += 1; //This Addr Mode
                }
                if (unit.Type == SmUnitType.IU)
                {
                    signalsToAdd += 1; //This Addr Mode
                }
                else if (unit.Type == SmUnitType.AHU)
                {
                    signalsToAdd += 1; //This Addr Mode
                }
                else if (unit.Type == SmUnitType.HE)
                {
                    signalsToAdd += 1; //This Addr Mode
                }
                else if (unit.Type == SmUnitType.EHS)
                {
                    signalsToAdd += 1; //This Addr Mode
                }
                else if (unit.Type == SmUnitType.ERV_PLUS)
                {
                    signalsToAdd += 1; //This Addr Mode
                }
                else if (unit.Type == SmUnitType.CHILLER)
                {
                    signalsToAdd += 1; //This Addr Mode
                }
            }
            if (unit.Type == SmUnitType.IU)
            {
                // For an IU these 4 cover the fan speed and vane pairs. The "+= 2" for airflow and
                // air direction then stands for the Wind-Free, air clean and 360 pairs created at
                // the end. The IU total is 30.
                signalsToAdd += 4; //Existing 4 general signals;
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
            {
                // This counts the setpoint pair. The single +1 further down under the same
                // condition is the room temperature.
                signalsToAdd += 2; //Ext. temperature signal
            }
            if (unit.Type == SmUnitType.IU)
            {
                signalsToAdd += 2; //Ext. Airflow signal
                signalsToAdd += 2; //Ext. airdirection signal
                signalsToAdd += 2; //Discharge Air temperature signal
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
            {
                signalsToAdd += 1; //Ext. temperature signal
            }
            if (unit.Type == SmUnitType.IU)
            {
                signalsToAdd += 2; //Indoor Discharge temperature signal COOL
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                signalsToAdd += 2; //Outdoor Discharge temperature signal COOL
            }
            if (unit.Type == SmUnitType.IU)
            {
                signalsToAdd += 2; //Indoor Discharge temperature signal HEAT
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                signalsToAdd += 2; //Outdoor Discharge temperature signal HEAT
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                signalsToAdd += 1; //Indoor and outdoor current temp.
            }
            // Every unit type gets one error code, and chillers add two slave-chiller objects.
            signalsToAdd += 1; //Unit erro code
            if (unit.Type == SmUnitType.CHILLER)
            {
                signalsToAdd += 2; //Add error signals
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                signalsToAdd += 1; //Filter sign
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                signalsToAdd += 1; //Filter reset
            }
            // These three lines count communication status and the two remote control restriction
            // objects.
            signalsToAdd += 1; //Communication status
            signalsToAdd += 1; //Remote control status
            signalsToAdd += 1; //Remote controle restriction
            if (unit.Type == SmUnitType.IU)
            {
                signalsToAdd += 1; //Sound control
            }
            signalsToAdd += 1; //Indoor Unit Type

            //HE HT EHS
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // HE, HT and EHS each count 11 hot-water objects: 2 On/Off, 2 mode, 2 setpoint, 3
                // temperatures and 2 water-out setpoints.
                signalsToAdd += 2; //HW On/Off
            }
            //HE HT
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                signalsToAdd += 1; //HW addr mode
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                signalsToAdd += 1; //HW addr mode
            }
            //HE HT
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                signalsToAdd += 1; //HW addr mode
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                signalsToAdd += 1; //HW addr mode
            }
            //HE
            if (unit.Type == SmUnitType.HE)
            {
                signalsToAdd += 1; //HW setpoint
            }
            //HT
            else if (unit.Type == SmUnitType.HT)
            {
                signalsToAdd += 1; //HW setpoint
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                signalsToAdd += 1; //HW setpoint
            }
            //HE
            if (unit.Type == SmUnitType.HE)
            {
                signalsToAdd += 1; //HW setpoint
            }
            //HT
            else if (unit.Type == SmUnitType.HT)
            {
                signalsToAdd += 1; //HW setpoint
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                signalsToAdd += 1; //HW setpoint
            }

            //HE HT EHS
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                signalsToAdd += 1; //HW current temperature
            }
            //HE HT EHS
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                // Water-in and then water-out temperature, one object each.
                signalsToAdd += 1;
            }
            //HE HT EHS
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                signalsToAdd += 1;
            }
            //HE
            if (unit.Type == SmUnitType.HE)
            {
                signalsToAdd += 1; //Water out setpoint
            }
            //HT
            else if (unit.Type == SmUnitType.HT)
            {
                signalsToAdd += 1; //Water out setpoint
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                signalsToAdd += 1; //Water out setpoint
            }
            //CHILLER
            else if (unit.Type == SmUnitType.CHILLER)
            {
                signalsToAdd += 1; //Water out setpoint
            }
            //HE
            if (unit.Type == SmUnitType.HE)
            {
                signalsToAdd += 1; //Water out setpoint
            }
            //HT
            else if (unit.Type == SmUnitType.HT)
            {
                signalsToAdd += 1; //Water out setpoint
            }
            //EHS
            else if (unit.Type == SmUnitType.EHS)
            {
                signalsToAdd += 1; //Water out setpoint
            }
            //CHILLER
            else if (unit.Type == SmUnitType.CHILLER)
            {
                signalsToAdd += 1; //Water out setpoint
                signalsToAdd += 1; //Water out average temperature
            }

            //ERV ERV+
            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                // ERV and ERV+ add six ventilation objects.
                signalsToAdd += 2; //Vent On/Off
                signalsToAdd += 2; //Vent Mode
                signalsToAdd += 2; //Vent Fanspeed
            }
            // The result must equal CreateSignalsWithParams' object count for the same unit, such
            // as 30 for an IU and 13 for an ERV.
            return signalsToAdd;
        }

        /// <summary>
        /// Estimates the position index clicked by the user (END ID - 1)
        /// </summary>
        /// <param name="selectedUnit"></param>
        /// <returns></returns>
        private int CalculteIdToInsert(int selectedUnit)
        {
            // Broadcast and OU objects have UnitID -1, so they always fall below any unit index. A
            // unit's signals therefore land after them, or at 0 when the list is empty.
            List<SMObject> unitsSearched = mExternal.SmObjects.Where(x => x.UnitID < selectedUnit).ToList();
            // Example: with the eight broadcast objects and OU 1's object at 8, a unit with Index
            // 0 sees ConfigIDs 0 to 8 below it and starts at 9.
            if (unitsSearched.Count == 0)
            {
                return 0;
            }
            else
            {
                // Insert right after the highest ConfigID found. For example, if the preceding
                // objects end at ConfigID 41, the new unit starts at 42.
                SMObject lastId = new SMObject(unitsSearched.OrderByDescending(x => x.ConfigID).First());
                return lastId.ConfigID + 1;
            }

        }
        /// <summary>
        /// Updates an outdoorunit signals
        /// </summary>
        /// <param name="oldOUIndex">Old OU Index</param>
        /// <param name="newOUIndex">New OU NIndex</param>
        /// <param name="currentUnit">Index of the SMUnit to modify</param>
        private void UpdateOUSignals(int oldOUIndex, int newOUIndex, int currentUnit)
        {
            // OU signals exist once per OU that has at least one enabled unit. They are removed
            // only when no other enabled unit still uses the old OU. They are added only when the
            // current unit is enabled and no other enabled unit already uses the new OU.
            bool addSignals = true;
            bool removeSignals = true;
            // A disabled current unit never adds an OU object. Its old OU object is still removed
            // unless another enabled unit uses that OU.
            if(!mExternal.UnitList[currentUnit].Enabled)
            {
                addSignals = false;
            }
            // When the old and new OU are equal and no other enabled unit uses it, the object is
            // deleted and then created again.
            foreach (SMUnit tempUnit in mExternal.UnitList)
            {
                // The current unit is excluded so its own old or new OU does not block the change.
                if(tempUnit.Index != currentUnit && tempUnit.Enabled)
                {
                    if (tempUnit.OutdoorUnit == oldOUIndex)
                    {
                        removeSignals = false;
                    }
                    if (tempUnit.OutdoorUnit == newOUIndex)
                    {
                        addSignals = false;
                    }
                }
            }
            if (removeSignals)
            {
                // OU signals are deleted from the highest ConfigID down. Deleting renumbers the
                // objects behind each removed one, so ascending order would hit shifted IDs.
                List<SMObject> tempList = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid == oldOUIndex).ToList().OrderByDescending(x => x.ConfigID).ToList();
                foreach (SMObject tempSignal in tempList)
                {
                    DeleteObject(tempSignal.ConfigID);
                }
            }
            if (addSignals)
            {
                // Example: with OU 0 at ConfigID 8 and OU 3 at 9, a new OU 2 goes in at 9 and OU 3
                // moves to 10.
                List<SMObject> newunitsSearched = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1 && x.OUid < newOUIndex).ToList();
                if (newunitsSearched.Count > 0)
                {
                    SMObject tempFirstOuId = new SMObject(newunitsSearched.OrderByDescending(x => x.ConfigID).First());
                    CreateOUSignals(newOUIndex, tempFirstOuId.ConfigID + 1);
                }
                else
                {
                    // With no lower OU present, the first OU signal goes to ConfigID 8, right
                    // after the eight broadcast objects at 0..7.
                    CreateOUSignals(newOUIndex, 8);
                }
            }
        }
        /// <summary>
        /// Creates an outdoorUnit's signal and inserts them 
        /// </summary>
        /// <param name="ouIndex"></param>
        /// <returns></returns>
        public int CreateOUSignals(int ouIndex, int configIDOffset)
        {
            // Each OU has exactly one signal, its communication error.
            int signalsToAdd = 1;

            // Opens a one-slot gap at configIDOffset in both protocols, creates the pair in it,
            // then re-sorts both lists.
            mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd); 
            mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            CreateThisOUSignals(ouIndex, configIDOffset);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();

            // Returns the ConfigID just past the new object, for example 9 when inserting at 8.
            return configIDOffset + signalsToAdd;
        }
        /// <summary>
        /// Initializes all OU in the project
        /// </summary>
        private void InitializeOUSignals()
        {
            // Distinct keeps the OU numbers of enabled units in first-seen order. The insertion
            // rule below keeps the blocks sorted whatever that order is: adding OU 3 and then OU 1
            // leaves OU 1 at 8 and OU 3 at 9.
            List<int> ouIndexes = mExternal.UnitList.Where(x => x.Enabled == true)
                .Select(x => x.OutdoorUnit).Distinct().ToList();
            for (int i = 0; i < ouIndexes.Count; i++)
            {
                // OU blocks are kept sorted by OU index. A new OU goes after the last signal of
                // any lower-numbered OU.
                List<SMObject> unitsSearched = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1 && x.OUid < ouIndexes[i]).ToList();
                SMObject lastId;
                if (unitsSearched.Count > 0)
                {
                    lastId = new SMObject(unitsSearched.OrderByDescending(x => x.ConfigID).First());
                    CreateOUSignals(ouIndexes[i], lastId.ConfigID + 1);
                }
                else
                {
                    // Same default slot 8 as in UpdateOUSignals: just after the eight broadcast
                    // objects.
                    CreateOUSignals(ouIndexes[i], 8);
                }
            }
        }

        /// <summary>
        /// Create outdoorsignals with the specified parameters
        /// </summary>
        /// <param name="ouIndex">OutdoorUnit ID</param>
        /// <param name="configID">The initial number inserted as ConfigID</param>
        private void CreateThisOUSignals(int ouIndex, int configID = -1)
        {
            int idxConfig;
            // The OU object is a virtual, non-general BI with state index 0xFF, and its active
            // flag is always true rather than read from the address store. Its instance and
            // allowed values are looked up with signal 0 and the OU index, which give the OU index
            // itself and the OU error texts.
            if (configID == -1)
                idxConfig = mInternal.BacObjects.Count;
            else
                idxConfig = configID;
            //Internal
            mInternal.CreateBacNetObject(GetBACNameFromIndex(null, SIG_BAC_SM_OU_COMMERR, ouIndex), BacnetType.BI, true, -1, 0xFF, -1, -1, idxConfig, idxConfig, true, true, GetBACInstanceFromSMUnit(null, SIG_BAC_SM_GLOBAL_ONOFF, ouIndex), -1, false, GetAllowedValues(false, true, SIG_BAC_SM_GLOBAL_ONOFF, mExternal.TemperatureMode));
            // The external partner uses unit -1, true in the fourth argument and the OU index. It
            // passes 0 in both the seventh and eighth arguments, the values of
            // SIG_BAC_SM_GLOBAL_ONOFF and SIG_BAC_SM_OU_COMMERR.
            if (configID == -1)
                idxConfig = mExternal.SmObjects.Count;
            else
                idxConfig = configID;
            //External
            mExternal.CreateSMObject(idxConfig, idxConfig, -1, true, true, true, SIG_BAC_SM_GLOBAL_ONOFF, SIG_BAC_SM_OU_COMMERR, ouIndex, -1, false);
        }

        public override List<int> GetListVisibleCols()
        {
            List<int> cols = new List<int>();
            // External visible columns are reported with the internal column count added, which
            // gives their grid positions.
            int thisXPosition = 0;
		    mInternal.GetVisibleColumns(cols, thisXPosition);
		    thisXPosition += mInternal.ColumnsCount;
		    mExternal.GetVisibleColumns(cols, thisXPosition);
            return cols;
        }
        #region Allow multichange
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                columns.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return columns;
        }

        public override Boolean ColumnAllowMultiChange(int columnIndex)
        {
            Boolean tempResult = true;
            // Columns past both protocols allow multi-change by default.
            if (columnIndex < mInternal.ColumnsCount)
            {
                tempResult = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                // The external check receives the grid column index itself, not an index relative
                // to the external block.
                tempResult = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return tempResult;
        }
        #endregion



        #endregion
        //AUTOENUM
        public override Boolean IsEnabledObject(int objectId)
        {
            // objectId is used as a position in SmObjects.
            if (mExternal.IsEnabledDevice(mExternal.SmObjects[objectId]))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override Boolean CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the BACnet side validates the value, and the two false flags are passed
            // through.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, false, false))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public override Boolean IsFixedRows()
        {
            return true;
        }

        public override Boolean ImportAvailable()
        {
            return false;
        }

        public override Boolean ConversionsEnabled()
        {
            return false;
        }

        public override QuameTix.Protocols.InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // Updates the BBMD address on the BACnet side and always reports the change as
            // handled.
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version resultVersion = new System.Version(connectedDevice.AppVersion);
                Version deviceVersion = new System.Version("1.0.9.0");
                if (resultVersion < deviceVersion)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // A missing or unparseable version string throws, is logged, and counts as
                // compatible.
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, 0);
                return true;
            }
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            SMObject tempObject = new SMObject(mExternal.SmObjects[objIndex]);
            // The external tooltip uses SignalIndex, while the internal tooltip uses
            // SignalSpecIndex; the two indexes differ for most signals.
            return JalvirixSM.GetSignalAllowedValues(tempObject.SignalIndex, tempObject.OUid, tempObject.UnitID, mExternal.TemperatureMode);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // Reads both lists at the same index, so it relies on their being parallel. isOU
            // follows the SM object's OUid.
            SMObject tempSmObject = new SMObject(mExternal.SmObjects[objIndex]);
            BACNetSrvObject tempBACObject = new BACNetSrvObject(mInternal.BacObjects[objIndex]);
            return GetAllowedValues(tempBACObject.IsGeneral, (tempSmObject.OUid != -1), tempSmObject.SignalSpecIndex, mExternal.TemperatureMode);
        }

        /// <summary>
        /// General signals, OU signals and unit signals have separate switches because their index
        /// constants overlap. Index 0, for example, is global On/Off, OU communication error and
        /// unit On/Off status.
        /// </summary>
        private string GetAllowedValues(bool isGeneral, bool isOU, int signalSpecIndex, SMTemperatureMode tempMode)
        {
            if (isGeneral)
            {
                switch (signalSpecIndex)
                {
                    // Example: general index 1 returns the seven-mode list. Non-general, non-OU
                    // index 1 returns the On/Off command text instead.
                    case SIG_BAC_SM_GLOBAL_ONOFF:
                        return "0-Off,1-On";
                    case SIG_BAC_SM_GLOBAL_MODE:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto,6-Cool Storage,7-Heat Storage";
                    case SIG_BAC_SM_GLOBAL_FANSPEED:
                        return "1-Low,2-Mid,3-High,4-Auto";
                    case SIG_BAC_SM_GLOBAL_VANEPOS:
                        return "0-Swing Off, 1-Swing On";
                    case SIG_BAC_SM_GLOBAL_SETPOINT:
                        // Only CELSIUS and FAHRENHEIT have texts; any other mode falls through to
                        // the empty result.
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "Cool:18..30 ºC; Heat:16..30 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "Cool:64,4..86 ºF; Heat:60,8..86 ºF";
                        }
                        break;
                    case SIG_BAC_SM_GLOBAL_VENT:
                        return "0-Off, 1-On";
                    case SIG_BAC_SM_GLOBAL_HOTWATER:
                        return "0-Off, 1-On";
                    case SIG_BAC_SM_GLOBAL_OU_ADDR_ERR:
                        return "0-OU Addressing OK; 1-Manual Addr in OU required";
                    default:
                        break;
                }
            }
            else
            {
                if (isOU)
                {
                    // Only index 0 has an OU text; any other OU index returns an empty string.
                    switch (signalSpecIndex)
                    {
                        case SIG_BAC_SM_OU_COMMERR:
                            return "0-No error,1-Error";
                        default:
                            break;
                    }
                }
                else
                {
                    switch (signalSpecIndex)
                    {
                        case SIG_BAC_SM_ONOFF_S:
                            return "0-Off,1-On";
                        case SIG_BAC_SM_ONOFF_C:
                            return "0-Off,1-On";
                        case SIG_BAC_SM_MODE_IUAHU_S:
                            return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                        case SIG_BAC_SM_MODE_IUAHU_C:
                            return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                        case SIG_BAC_SM_MODE_HE_S:
                            return "1-Heat,2-Cool";
                        case SIG_BAC_SM_MODE_HE_C:
                            return "1-Heat,2-Cool";
                        case SIG_BAC_SM_MODE_EHSERVPLUS_S:
                            return "1-Heat,2-Cool,5-Auto";
                        case SIG_BAC_SM_MODE_EHSERVPLUS_C:
                            return "1-Heat,2-Cool,5-Auto";
                        case SIG_BAC_SM_MODE_CHL_S:
                            return "1-Heat,2-Cool,6-Cool Storage,7-Heat Storage";
                        case SIG_BAC_SM_MODE_CHL_C:
                            return "1-Heat,2-Cool,6-Cool Storage,7-Heat Storage";
                        case SIG_BAC_SM_SETPOINT_S:
                            // Fahrenheit texts convert the Celsius bounds with F = C * 1.8 + 32
                            // and print them with a decimal comma. For example, 18 ºC becomes 64,4
                            // ºF and 16 ºC becomes 60,8 ºF.
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool: 18..30 ºC; Heat: 16..30 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool: 64,4..86 ºF; Heat: 60,8..86 ºF";
                            }
                            break;
                        case SIG_BAC_SM_SETPOINT_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool: 18..30 ºC; Heat: 16..30 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool: 64,4..86 ºF; Heat: 60,8..86 ºF";
                            }
                            break;
                        case SIG_BAC_SM_FANSPEED_S:
                            return "1-Low,2-Mid,3-High,4-Auto";
                        case SIG_BAC_SM_FANSPEED_C:
                            return "1-Low,2-Mid,3-High,4-Auto";
                        case SIG_BAC_SM_AIRDIRECTIONUD_S:
                            return "0-Swing Off, 1-Swing On";
                        case SIG_BAC_SM_AIRDIRECTIONUD_C:
                            return "0-Swing Off, 1-Swing On";
                        case SIG_BAC_SM_ROOMTEMP:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return " -41..100 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return " -41,8..212 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "8..18 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "46,4..64,4 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "8..18 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "46,4..64,4 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "8..25 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "46,4..77 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "8..25 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "46,4..77 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..43 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..109,4 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..43 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..109,4 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "18..43 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "64,4..109,4 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "18..43 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "64,4..109,4 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "ºF";
                            }
                            break;
                        case SIG_BAC_SM_UNITERRORCODE:
                            return "0-No Error,X-Error (100..999)";
                        case SIG_BAC_SM_ERROR_SLAVE_CHILLER:
                            return "0-No error,X-Error (100..999)";
                        case SIG_BAC_SM_SLAVE_CHILLER_INERROR:
                            return "bX: 1-Error in Unit X (b15..b0)";
                        case SIG_BAC_SM_FILTERSIGN:
                            return "0-Normal, 1-Alarm";
                        case SIG_BAC_SM_FILTERRESET:
                            return "0-No reset,1-Reset";
                        case SIG_BAC_SM_COMMSTATUS:
                            // The text names four bits: b0 exist, b1 ready, b2 data updated, b3
                            // type OK. These are the bits that multistate table 7 spells out in
                            // sixteen entries.
                            return "b0-Exist,b1-Ready,b2-Data updated,b3-Type OK";
                        case SIG_BAC_SM_RCRESTRICTION_S:
                            return "0-No restriction,1-Restriction";
                        case SIG_BAC_SM_RCRESTRICTION_C:
                            return "0-No restriction,1-Restriction";
                        case SIG_BAC_SM_BUZZERSOUND:
                            return "0-Buzzer On,1-Buzzer Off";
                        case SIG_BAC_SM_UNIT_TYPE:
                            return "1:Not Defined,2-IU,3-HE,4-HT,5-AHU,6-ERV,7-ERV+,8-EHS,9-CHILLER";
                        case SIG_BAC_SM_HOTWATER_ONOFF_S:
                            return "0-Off,1-On";
                        case SIG_BAC_SM_HOTWATER_ONOFF_C:
                            return "0-Off,1-On";
                        case SIG_BAC_SM_HOTWATER_MODE_HEHT_S:
                            return "1-Eco;2-Standb.;3-Power";
                        case SIG_BAC_SM_HOTWATER_MODE_EHS_S:
                            return "1-Eco;2-Standb.;3-Power;4-Force";
                        case SIG_BAC_SM_HOTWATER_MODE_HEHT_C:
                            return "1-Eco;2-Standb.;3-Power";
                        case SIG_BAC_SM_HOTWATER_MODE_EHT_C:
                            return "1-Eco;2-Standb.;3-Power;4-Force";
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HE_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..75 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..167 ºF";
                            }
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HT_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "35..75 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "95..167 ºF";
                            }
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..70 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..158 ºF";
                            }
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HE_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..75 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..167 ºF";
                            }
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HT_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "35..75 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "95..167 ºF";
                            }
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..70 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..158 ºF";
                            }
                            break;
                        // Three measured temperatures share one case, and the text shows only the
                        // unit symbol.
                        case SIG_BAC_SM_HOTWATER_CURRTEMP:
                        case SIG_BAC_SM_WATERIN_TEMP:
                        case SIG_BAC_SM_WATEROUT_TEMP:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "ºF";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HE_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool (5..25 ºC) Heat(15..50 ºC)";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool (41..77 ºF) Heat(59..122 ºF)";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HT_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "25..80 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "77..176 ºF";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_EHS_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool(5..25 ºC) Heat(15..55ºC) ";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool(41..77 ºF) Heat(59..131ºF) ";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "CHILLER-Cool/Cool Storage (-10..25ºC) CHILLER-Heat/Hot Water (25..55ºC)";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "CHILLER-Cool/Cool Storage (14..77ºF) CHILLER-Heat/Hot Water (77..131ºF)";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HE_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool (5..25 ºC) Heat(15..50 ºC)";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool (41..77 ºF) Heat(59..122 ºF)";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HT_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "25..80 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "77..176 ºF";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_EHS_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool(5..25 ºC) Heat(15..55ºC)";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool(41..77 ºF) Heat(59..131ºF)";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "CHILLER-Cool/Cool Storage (-10..25ºC) CHILLER-Heat/Hot Water (25..55ºC)";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "CHILLER-Cool/Cool Storage (14..77ºF) CHILLER-Heat/Hot Water (77..131ºF)";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_AVERAGE_TEMP:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "ºF";
                            }
                            break;
                        case SIG_BAC_SM_VENT_ONOFF_S:
                            return "0-Off,1-On";
                        case SIG_BAC_SM_VENT_ONOFF_C:
                            return "0-Off,1-On";
                        case SIG_BAC_SM_VENT_MODE_S:
                            return "1-Bypass,2-HeatEx,3-Sleep,4-Auto";
                        case SIG_BAC_SM_VENT_MODE_C:
                            return "1-Bypass,2-HeatEx,3-Sleep,4-Auto";
                        case SIG_BAC_SM_VENT_FANSPEED_S:
                            return "1-Low,2-High,3-Turbo";
                        case SIG_BAC_SM_VENT_FANSPEED_C:
                            return "1-Low,2-High,3-Turbo";
                        case SIG_BAC_SM_WINDFREE_S:
                            return "0-Disable,1-Enable";
                        case SIG_BAC_SM_WINDFREE_C:
                            return "0-Disable,1-Enable";
                        case SIG_BAC_SM_AIRCLEAN_S:
                            return "0-Disable,1-Enable";
                        case SIG_BAC_SM_AIRCLEAN_C:
                            return "0-Disable,1-Enable";
                        case SIG_BAC_SM_360CST_S:
                            return "1-Spot,2-Mid,3-Wide,4-Swing";
                        case SIG_BAC_SM_360CST_C:
                            return "1-Spot,2-Mid,3-Wide,4-Swing";
                        default:
                            break;
                    }
                }
            }
            // Unknown indexes return an empty string.
            return "";
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            // A zero version, or any project version older than the running software, triggers
            // recreation. Equal or newer versions keep the saved signals.
            if (projVersion == new Version("0.0.0.0") || projVersion < JalvirixUtils.VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }
        
        public override void RecreateSignals(Version projVersion)
        {
            // Conversions and state texts are rebuilt first, because the recreated objects refer
            // to them by index.
            InitializeConversions();
            InitializeStateTexts();

            // Snapshots are taken after the conversion and state tables are reset and before any
            // object is deleted.
            List<BACNetSrvObject> savedBacObjs = mInternal.BacObjects.ToList();
            List<SMObject> savedSmObjs = mExternal.SmObjects.ToList();
            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(savedBacObjs, savedSmObjs);
        }

        /// <summary>
        /// Restoring relies on list positions being parallel. The index found in SmObjects is also
        /// used to update BacObjects.
        /// </summary>
        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<SMObject> _userSMObjects)
        {
            // The saved BACnet and SM lists must have the same length and order, because both are
            // read with the same i.
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                // A saved signal is matched by unit, OU, signal spec and signal index, so a signal
                // that no longer exists after recreation is skipped.
                int foundID = mExternal.SmObjects.FindIndex(x => x.UnitID == _userSMObjects[i].UnitID
                                                            && x.OUid == _userSMObjects[i].OUid
                                                            && x.SignalSpecIndex == _userSMObjects[i].SignalSpecIndex
                                                            && x.SignalIndex == _userSMObjects[i].SignalIndex);
                // Example: a saved IU setpoint status of unit 2 is found again by unit 2, OU -1
                // and its two signal indexes. Its Active, Name, RelinquishDefault, Cov and
                // NcConfig values then go onto the recreated object.
                if (foundID != -1)
                {
                    // Only user-editable settings are copied; instance, type, units and state
                    // texts stay as recreated.
                    BACNetSrvObject temObj = new BACNetSrvObject(mInternal.BacObjects[foundID]);
                    temObj.Active = _userBACObjects[i].Active;
                    temObj.Name = _userBACObjects[i].Name;
                    temObj.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
                    temObj.Cov = _userBACObjects[i].Cov;
                    temObj.NcConfig = _userBACObjects[i].NcConfig;
                    mInternal.BacObjects[foundID] = temObj;
                }
            }
        }

        public void InitializeConversions()
        {
            // Conversion ids 0 and 1 are referred to by the mode and fan speed commands in
            // CreateSignalsWithParams and CreateSignalsWithParamsBroadcast.
            mOperations.Clear();
            mFilters.Clear();
            // Operations 0 and 1 are LUT remaps whose third argument, 0 and 1, matches the ids of
            // the two remappings added below.
            mOperations.Add(JalvirixConversion.CreateConversion(0,ConversionType.LUT_REMAP,0,0,0,0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mRemappings.Clear();
            // Each remapping table has equal-length input and output arrays, and the length is
            // given as the second argument: 7 for mode and 4 for fan speed.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 7, 0, 0, new[] { 0f, 1f, 2f, 3f, 4f, 5f, 6f }, new[] { 1f, 4f, 3f, 2f, 0f, 5f, 6f }));
            // Example: fan speed input 0 maps to 1, 1 to 2, 2 to 3 and 3 to 0. For mode, input 1
            // maps to 4 and input 4 maps to 0.
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 4, 0, 0, new[] { 0f, 1f, 2f, 3f }, new[] { 1f, 2f, 3f, 0f }));
        }
        private void InitializeStateTexts()
        {
            // Table numbers 0 to 11 are the state indexes passed to multistate objects, and each
            // count must match the number of texts. Examples: 11 is IU/AHU mode, 8 HE mode, 9
            // EHS/ERV+ mode, 10 chiller mode, 1 fan speed, 2 unit type, 7 communication status.
            mInternal.MultiStateValues.Clear();
            mInternal.BinaryStateValues.Clear();
            // Table 0 is the seven-mode list used by the broadcast mode command.
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(0, 7, new[]
                                                                                {
                                                                                    "Heat",
                                                                                    "Cool",
                                                                                    "Fan",
                                                                                    "Dry",
                                                                                    "Auto",
                                                                                    "Cool Storage",
                                                                                    "Hot Water"
                                                                                },""));
            // Table 1 holds the fan speed texts used by the unit and broadcast fan speed objects.
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(1, 4, new[]
                                                                                {
                                                                                    "Low",
                                                                                    "Mid",
                                                                                    "High",
                                                                                    "Auto"
                                                                                }, ""));
            // Table 2 lists nine unit types starting with Not Defined, and every unit type object
            // reads it.
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(2, 9, new[]
                                                                                {
                                                                                    "Not Defined",
                                                                                    "IU",
                                                                                    "HE",
                                                                                    "HT",
                                                                                    "AHU",
                                                                                    "ERV",
                                                                                    "ERV+",
                                                                                    "EHS",
                                                                                    "CHILLER"
                                                                                }, ""));
            // Tables 3 and 4 are the hot-water modes, for HE/HT and for EHS.
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(3, 3, new[]
                                                                                {
                                                                                    "Eco",
                                                                                    "Standby",
                                                                                    "Power"
                                                                                }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(4, 4, new[]
                                                                                {
                                                                                    "Eco",
                                                                                    "Standby",
                                                                                    "Power",
                                                                                    "Force"
                                                                                }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(5, 4, new[]
                                                                                {
                                                                                    "Bypass",
                                                                                    "HeatEx",
                                                                                    "Sleep",
                                                                                    "Auto"
                                                                                }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(6, 3, new[]
                                                                                {
                                                                                    "Low",
                                                                                    "High",
                                                                                    "Turbo"
                                                                                }, ""));
            // Sixteen texts cover every combination of the four status bits: bit 0 exist, bit 1
            // ready, bit 2 data updated, bit 3 type OK. Text n stands for bit pattern n.
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(7, 16, new[]
                                                                                {
                                                                                    "/-/-/-/-",    //000 000 0000
                                                                                    "/-/-/-/EXST", //000 000 0001
                                                                                    "/-/-/RDY/-",  //000 000 0010
                                                                                    "/-/-/RDY/EXST", //000 000 0011
                                                                                    "/-/DTUP/-/-",   //000 000 0100
                                                                                    "/-/DTUP/-/EXST",   //000 000 0101
                                                                                    "/-/DTUP/RDY/-",   //000 000 0110
                                                                                    "/-/DTUP/RDY/EXST",   //000 000 0111
                                                                                    "/TPOK/-/-/-",   //000 000 1000
                                                                                    "/TPOK/-/-/EXST",   //000 000 1001
                                                                                    "/TPOK/-/RDY/-",   //000 000 1010
                                                                                    "/TPOK/-/RDY/EXST",   //000 000 1011
                                                                                    "/TPOK/DTUP/-/-",  //000 000 1100
                                                                                    "/TPOK/DTUP/-/EXST",   //000 000 1101
                                                                                    "/TPOK/DTUP/RDY/-",   //000 000 1110
                                                                                    "/TPOK/DTUP/RDY/EXST",   //000 000 1111
                                                                                }, ""));
            // Tables 8 to 11 keep seven entries each and fill unsupported modes with "-". Heat,
            // Cool, Auto, Cool Storage and Hot Water thus sit at the same positions as in table 0.
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(8, 7, new[]
                                                                                {
                                                                                    "Heat",
                                                                                    "Cool",
                                                                                    "-",
                                                                                    "-",
                                                                                    "-",
                                                                                    "-",
                                                                                    "-"
                                                                                }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(9, 7, new[]
                                                                                {
                                                                                    "Heat",
                                                                                    "Cool",
                                                                                    "-",
                                                                                    "-",
                                                                                    "Auto",
                                                                                    "-",
                                                                                    "-"
                                                                                }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(10, 7, new[]
                                                                                {
                                                                                    "Heat",
                                                                                    "Cool",
                                                                                    "-",
                                                                                    "-",
                                                                                    "-",
                                                                                    "Cool Storage",
                                                                                    "Hot Water"
                                                                                }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(11, 7, new[]
                                                                                {
                                                                                    "Heat",
                                                                                    "Cool",
                                                                                    "Fan",
                                                                                    "Dry",
                                                                                    "Auto",
                                                                                    "-",
                                                                                    "-"
                                                                                }, ""));
            // Binary table numbers are the state indexes passed to binary objects: 2 On/Off, 3
            // swing, 4 filter sign, 5 filter reset, 6 restriction, 7 buzzer.
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(0, "No Error", "Error", ""));
            // Binary tables 0 and 1 hold the error and OU addressing texts. Each table gives two
            // texts after its number.
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(1, "OU Addressing OK", "Man. Addr in OU required", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(2, "Off", "On", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(3, "Swing Off", "Swing On", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(4, "Normal", "Alarm", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(5, "No Reset", "Reset", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(6, "No Restriction", "Restriction", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(7, "Buzzer On", "Buzzer OFF", ""));
        }

        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // An index equal to the count is one past the last object, so no border is drawn.
                if (objIndex == mExternal.SmObjects.Count)
                {
                    return false;
                }
                // A border is drawn where the unit or the OU changes between rows, which separates
                // each unit's and OU's block.
                if (mExternal.SmObjects[objIndex].UnitID != mExternal.SmObjects[lastIndex].UnitID
                    || mExternal.SmObjects[objIndex].OUid != mExternal.SmObjects[lastIndex].OUid)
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

        #region Import/Export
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
            RowValidation tempValidation;
            // Internal columns come first, then external ones, whose index is shifted to be
            // relative to the external part. Columns past both always pass.
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out tempValidation, null);
            }
            if (colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                // Example: with 12 internal columns, grid column 14 is checked as external column
                // 2.
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out tempValidation, null);
            }
            else
            {
                return true;
            }
        }

        #endregion
        #region Excel
        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            // Only the BACnet side adds worksheets to the workbook.
            mInternal.GetExcelSheet(_workBookClosed);
        }
        #endregion
        #region VISUALIZATION UTILITIES
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // When disabled rows are hidden, a row is shown only if its device is enabled and its
            // object is active.
            if (HideDisabledRows) {
                row.Visible = mExternal.IsEnabledDevice(mExternal.SmObjects[objCfgId])
                              && mInternal.BacObjects[objCfgId].Active;
            } else {
                row.Visible = true;
            }
        }
        #endregion

        //Utils
        public override void SetValidPasswordsTest()
        {
            mInternal.Password = "admin";
        }

        #region FORM FUNCTIONS
        public override bool HasGatewayImage { get { return true; } }
        public override bool HasModelSelector { get { return true; } }
        public override bool HasGatewayInformation { get { return true; } }
        public override bool HasSupportedLicenses {get { return true; }}
        public override bool HasSupportedOrderCodes {get{return true;}}

        public override string GetImagePath
        {
            get { return null; }
        }

        public override string[] GetInformationGateway
        {
            get { return new string[] {"*Some extra features are only available for S700 products"}; }
        }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The licences offered come from the external protocol for PlatformGw.KTS, whatever
            // isDualTemplate says.
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[]{ "INBACSAMxxxOvoo" };
        }
        #endregion
    }
}
