/*
 * Links a Modbus slave signal table (mInternal) to an LG indoor-unit signal table (mExternal) as
 * one gateway project. The two object lists, mInternal.MbsObjects and mExternal.LgObjects,
 * describe one grid row per position and share ConfigIDs, so every add, delete and re-sort is
 * applied to both. The general signals are kept at the top, followed by one block per enabled unit
 * in unit order; CreateUnitSignals inserts a block by shifting later ConfigIDs first. Before
 * export, PreXBLActions copies the enabled pairs, sorts the Modbus side by address, cross-links
 * the two sides through ExternalID and merges related status signals into link tables. Grid, form
 * and communication calls are routed to whichever side owns the column or line.
 */
using QuameTix.Common;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.LG;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Projects
{
    public class IntesisProjectMBSLg : IntesisProject
    {
        #region Constants
        /*************************************
         * INTERNAL SMALLBMS SIGNALS/OBJECTS & CONVERSIONS
         *************************************/
        //General
        private const int SIG_MBS_LG_ALL_ON = 0;
        private const int SIG_MBS_LG_ALL_OFF = 1;
        private const int SIG_MBS_LG_ALL_MODE_AUTO = 2;
        private const int SIG_MBS_LG_ALL_MODE_HEAT = 3;
        private const int SIG_MBS_LG_ALL_MODE_DRY = 4;
        private const int SIG_MBS_LG_ALL_MODE_FAN = 5;
        private const int SIG_MBS_LG_ALL_MODE_COOL = 6;
        private const int SIG_MBS_LG_VANE_ON = 7;
        private const int SIG_MBS_LG_VANE_OFF = 8;
        private const int SIG_MBS_LG_VANE_MODE_NORMAL = 9;
        private const int SIG_MBS_LG_VANE_MODE_HEATER = 10;
        private const int SIG_MBS_LG_VANE_MODE_AUTO = 11;
        private const int SIG_MBS_LG_ALL_FANSPEED_AUTO = 12;
        private const int SIG_MBS_LG_ALL_FANSPEED_LOW = 13;
        private const int SIG_MBS_LG_ALL_FANSPEED_MED = 14;
        private const int SIG_MBS_LG_ALL_FANSPEED_HIGH = 15;
        private const int SIG_MBS_LG_ALL_VANE_POSITION_ON = 16;
        private const int SIG_MBS_LG_ALL_VANE_POSITION_OFF = 17;
        /// <summary>
        /// Last general signal. The general indices run from 0 to 18, which gives 19 entries and
        /// matches GLOBAL_SIGNALS_COUNT (0x13). CreateGlobalSignalsWithParams creates exactly one
        /// pair per entry, and GetAddressFromSignal uses each index as its Modbus address.
        /// </summary>
        private const int SIG_MBS_LG_ALL_SETPOINT = 18;


        //Per Unit
        private const int SIG_MBS_LG_IU_ONOFF = 0;
        private const int SIG_MBS_LG_IU_MODE = 1;
        /// <summary>
        /// Operation mode for DX and AWHP units. GetAddressFromSignal gives it the same offset (1)
        /// as SIG_MBS_LG_IU_MODE. The two do not collide because CreateSignalsWithParams gives AC
        /// units only SIG_MBS_LG_IU_MODE and DX/AWHP units only this one.
        /// </summary>
        private const int SIG_MBS_LG_IU_MODE_DX_AWHP = 2;
        /// <summary>
        /// From this index upward, the per-unit Modbus offset in GetAddressFromSignal is the index
        /// minus one. For example, FANSPEED 3 gets offset 2 and ACUM_POWER_S 30 gets offset 29.
        /// This is because indices 1 and 2 share offset 1.
        /// </summary>
        private const int SIG_MBS_LG_IU_FANSPEED = 3;
        private const int SIG_MBS_LG_IU_VANEPOS = 4;
        private const int SIG_MBS_LG_IU_SETPOINT = 5;
        private const int SIG_MBS_LG_IU_AMBTEMP_S = 6;
        private const int SIG_MBS_LG_IU_REMOTECONTROL = 7;
        private const int SIG_MBS_LG_IU_UNIT_ERROR_S = 8;
        private const int SIG_MBS_LG_IU_UNIT_ERRORCODE_S = 9;
        private const int SIG_MBS_LG_IU_VENT_ONOFF = 10;
        private const int SIG_MBS_LG_IU_VENT_MODE = 11;
        private const int SIG_MBS_LG_IU_FILTERALARM_S = 12;
        private const int SIG_MBS_LG_IU_SUPPLYAIR_TEMP_S = 13;
        private const int SIG_MBS_LG_IU_OUTTEMP_S = 14;
        private const int SIG_MBS_LG_IU_HEATER = 15;
        private const int SIG_MBS_LG_IU_POWER_SAVING = 16;
        private const int SIG_MBS_LG_IU_RAPIDITY = 17;
        private const int SIG_MBS_LG_IU_HUMIDITY_S = 18;
        //AWHP
        private const int SIG_MBS_LG_IU_A2W_SETMODE_S = 19;
        /// <summary>
        /// Used both as a signal index (20) and, in GetAddressFromSignal, as the offset value
        /// returned for SIG_MBS_LG_IU_HOTWATER_ON_OFF.
        /// </summary>
        private const int SIG_MBS_LG_IU_A2W_SETPOINT = 20;
        private const int SIG_MBS_LG_IU_HOTWATER_ON_OFF = 21;
        private const int SIG_MBS_LG_IU_HOTWATER_ONLY_S = 22;
        private const int SIG_MBS_LG_IU_HOTWATER_SETPOINT = 23;
        private const int SIG_MBS_LG_IU_WATER_INLET_TEMP_S = 24;
        private const int SIG_MBS_LG_IU_WATER_DISCH_TEMP_S = 25;
        private const int SIG_MBS_LG_IU_WATER_TANK_TEMP_S = 26;
        private const int SIG_MBS_LG_IU_SOLAR_INLET_TEMP_S = 27;
        //Extra parameters
        private const int SIG_MBS_PA_IU_UNITTYPE_S = 28;
        /// <summary>
        /// The unit-type and communication-error indices are created for every unit type, whatever
        /// its other signals.
        /// </summary>
        private const int SIG_MBS_PA_IU_COMMERROR_S = 29;
        /// <summary>
        /// Created only when PdiEnabled is set and the unit is not VENT. It is the only 32-bit
        /// signal in the table.
        /// </summary>
        private const int SIG_MBS_LG_IU_ACUM_POWER_S = 30;

        /****************
        * Number of global signals
        * ****************/
        public const int GLOBAL_SIGNALS_COUNT = 0x13;
        #endregion

        #region Private fields
        /// <summary>
        /// Set by InitializeExternalComms and later handed to mExternal.LoadFormOptions. It remains
        /// null if the external config options are loaded first.
        /// </summary>
        private V6CommObject _mComm;
        #endregion

        /// <summary>
        /// Modbus side of each row. MbsObjects[i] and mExternal.LgObjects[i] form the pair shown as
        /// grid row i.
        /// </summary>
        public InternalMbs mInternal { get; set; }
        public ExternalLg mExternal { get; set; }

        /// <summary>
        /// Raised towards the host. The private handlers below call these directly, without a null
        /// check, so the host must subscribe before any of those handlers can fire.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;
        public override event EventHandler UpdateColumnNameGridView;

        public override AppId ApplicationID { get { return AppId.LG_AC_MBS; } }

        #region Constructor&Initializers
        /// <summary>
        /// Hooks the Modbus side's grid notifications to the forwarding handlers in the
        /// constructor, before any other call can make the internal side raise them.
        /// AddressesStorer starts empty, so until the user stores addresses every signal gets its
        /// computed address from GetAddressFromSignal.
        /// </summary>
        public IntesisProjectMBSLg(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();

            mInternal = new InternalMbs(false, initializeForm, 30000);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            mExternal = new ExternalLg(initializeForm);

            OemCodes.Add(0);
        }

        /// <summary>
        /// XML loading and saving are handed to each side in turn. The project adds no XML of its
        /// own around them.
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
        #endregion

        #region XBL Actions
        /// <summary>
        /// XBL node creation is done entirely by each protocol side, using the enabled lists built
        /// in PreXBLActions.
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
        /// Prepares the export tables in a fixed order. It selects the enabled pairs, sorts the
        /// Modbus side by address, cross-links the two sides, builds conversions, groups status
        /// signals into link tables, and finally replaces each Modbus ExternalID with the LG
        /// identifier. Every step reads the result of the step before it, so the order cannot
        /// change. Any exception returns false with a generic message, and the tables may then be
        /// partly built.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
                // All tables are recreated on each call, so repeated exports do not pile up
                // entries from an earlier run.
                ProjectLinkTable = new LinkTable();
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledUnitList = new List<LGIUUnit>();
                mExternal.EnabledLGObjects = new List<LGObject>();

                /*at first, select all enabled MBS Objects. Copy the Object to the Temp Table*/
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    // A pair is exported only when the Modbus object is enabled and its LG device
                    // is enabled, and position i pairs the two lists. Each Modbus copy temporarily
                    // gets, as ExternalID, the position its LG partner takes in EnabledLGObjects;
                    // for example, the third accepted pair gets 2. This is how the partners are
                    // found again after sorting.
                    if (mInternal.MbsObjects[i].IsEnabled&&mExternal.IsEnabledDevice(mExternal.LgObjects[i]))
                    {
                        MbsObject temp = new MbsObject(mInternal.MbsObjects[i]);
                        temp.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(temp);
                        mExternal.EnabledLGObjects.Add(new LGObject(mExternal.LgObjects[i]));
                    }
                }

                // Enumerable.OrderBy is stable, so sorting by Bit and then by Address leaves the
                // list ordered by Address, with Bit deciding ties. Swapping the two lines would
                // order by Bit instead.
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();
                
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // After sorting, each Modbus object's ExternalID still names its LG partner.
                    // The partner is given the Modbus object's new position, so each side now
                    // points at the other. Example: a pair accepted second (ExternalID 1) that
                    // sorts to position 4 sets EnabledLGObjects[1].ExternalID to 4.
                    int idxConfig = mInternal.EnabledMbsObjects[i].ExternalID;
                    if (idxConfig != -1)
                    {
                        LGObject temp = mExternal.EnabledLGObjects[idxConfig];
                        temp.ExternalID = (short)i;
                        mExternal.EnabledLGObjects[idxConfig] = temp;
                    }
                }

                // Runs here, after the enabled lists exist and are cross-linked, and before the
                // link-table pass rewrites ConversionID on grouped LG objects.
                CreateConversionsTable();

                // For each unit, status LG objects that share a SignalIndex are merged into one
                // link-table collection that holds their ExternalIDs and ConversionIDs. Each
                // member then points at the collection index, with UseLinkTable set and
                // ConversionID 255. A SignalIndex that occurs only once, or that is -1, keeps its
                // direct link.
                foreach (LGIUUnit unit in mExternal.UnitList)
                {
                    List<LGObject> groupedObjects = mExternal.EnabledLGObjects
                        .Where(x => x.IsStatus && x.IUIndex == unit.Index).ToList();
                    foreach (int signalIndex in groupedObjects.Select(x => x.SignalIndex).Distinct()
                                 .ToList())
                    {
                        //Get LGObjects that belong to the same index Group (same signalIndex) and are of STATUS type.
                        List<LGObject> grouppedObjects = groupedObjects
                            .Where(x => x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1).ToList();
                        if (grouppedObjects.Count > 1)
                        {
                            List<int> externalIDs = new List<int>();
                            List<int> conversionIDs = new List<int>();

                            foreach (LGObject obj in grouppedObjects)
                            {
                                externalIDs.Add(obj.ExternalID);
                                conversionIDs.Add(obj.ConversionID);
                            }
                            // Returns the collection's index, which becomes the ExternalID of
                            // every member below.
                            int index = ProjectLinkTable.CreateLinkTableCollection(0, externalIDs, conversionIDs);

                            //Set all the linkTable to true and ConversionId to 255
                            for (int i = 0; i < grouppedObjects.Count; i++)
                            {
                                if (grouppedObjects[i].SignalIndex == signalIndex)
                                {
                                    // Members are located again in EnabledLGObjects by ConfigID,
                                    // so the change is written to the list entries themselves and
                                    // not to the filtered copy list.
                                    int idx = mExternal.EnabledLGObjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);
                                    if (idx != -1)
                                    {
                                        mExternal.EnabledLGObjects[idx].UseLinkTable = true;
                                        mExternal.EnabledLGObjects[idx].ExternalID = (short)index;
                                        mExternal.EnabledLGObjects[idx].ConversionID = 255;
                                    }
                                }
                            }
                        }
                    }
                   
                }

                // Runs before the offset loop, which reads mExternal.EnabledUnitList to compute
                // each unit's relative index.
                mExternal.MountUnitsArray();

                #region Offset of protocol addrss
                // Replaces each Modbus object's ExternalID, currently its LG partner's position,
                // with the value JalvirixLG.ConstructLgExternalID builds. That value comes from
                // the partner, the unit's index relative to EnabledUnitList (-1 for general
                // signals) and whether the object is READWRITE. The partner is looked up with the
                // old ExternalID before it is overwritten, and the stored object is a modified
                // copy.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    MbsObject tempObj = new MbsObject(mInternal.EnabledMbsObjects[i]);
                    LGObject tempLgObj = mExternal.EnabledLGObjects[tempObj.ExternalID];

                    int idxUnitToSet = -1;
                    if (tempLgObj.IUIndex != -1)
                    {
                        idxUnitToSet = JalvirixLG.GetRelativeIUIndex(tempLgObj, mExternal.EnabledUnitList);
                    }

                    tempObj.ExternalID = JalvirixLG.ConstructLgExternalID(tempLgObj, idxUnitToSet, tempObj.ReadWrite == MbsReadWrite.READWRITE);
                    mInternal.EnabledMbsObjects[i] = tempObj;
                }
                #endregion
            }
            catch (Exception e)
            {
                // The exception is logged and only a generic resource text reaches the caller.
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }
        /// <summary>
        /// ActiveConversions is rebuilt from an empty list, and both sides append to it, the
        /// internal side first. Errors are only logged, so PreXBLActions carries on even if this
        /// step fails.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }
        /// <summary>
        /// Nothing needs to run after XBL creation for this project.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // Both sides must pass. The external check runs only after the internal one succeeds,
            // so messageError holds the text of whichever side ran last.
            if(mInternal.CheckObjectsAfterXblActions(out messageError)&&mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            /*******************************************
             * Always uses the value configured in the file
             * ******************************************/
            return true;
        }
        /// <summary>
        /// Maps the license text to capacity. 64, -1 and any text that is not an integer give 64
        /// units and 3000 objects on each side. 16 and every other integer give 16 units and 1500
        /// objects. For example, "32" falls to the default branch and gives 16 units.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int res;
            if (int.TryParse(appLicense, out res))
            {
                switch (res)
                {
                    case 16:
                        mExternal.MaxUnits = 16;
                        mInternal.MaxObjects = 1500;
                        mExternal.MaxObjects = 1500;
                        break;
                    case 64:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        break;
                    case -1:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        mExternal.MaxObjects = 3000;
                        break;
                    default:
                        mExternal.MaxUnits = 16;
                        mInternal.MaxObjects = 1500;
                        mExternal.MaxObjects = 1500;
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
        /// <summary>
        /// Fixed at 64, the largest unit count UpdateProjectLicense can set.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 64;
        }
        /// <summary>
        /// Uses the same rule as PreXBLActions and CheckLicense (Modbus object enabled and LG
        /// device enabled), so the count matches the number of pairs that would be exported.
        /// </summary>
        public override int GetActiveSignals()
        {
            int count = 0;
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.LgObjects[i]))
                    count++;
            }
            return count;
        }
        /// <summary>
        /// The internal limit that UpdateProjectLicense sets, 1500 or 3000.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Convert.ToInt32 throws on text that is not a number, unlike the TryParse in
        /// UpdateProjectLicense. A null string converts to 0 and therefore gives "-".
        /// </summary>
        internal static string GetLicenseComment(string license)
        {
            switch (Convert.ToInt32(license))
            {
                case 16:
                    return "Indoor Units: 16";
                case 64:
                    return "Indoor Units: 64";
                default:
                    {
                        return "-";
                    }
            }
        }

        #endregion

        #region Internal DataGridView utils
        /// <summary>
        /// Forwarding handlers that re-raise internal and form events through this project's
        /// events. The sender becomes an empty string except where the payload travels in it.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The Modbus side sends the changed cell's description as the sender. It is cast back
            // and passed on unchanged as the sender.
            CellModificationModel obj = (CellModificationModel)sender;
            UpdateThisSignalGridView(obj, e);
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

        #region Signals Grid View
        #region Main Datagrid
        /// <summary>
        /// Locks the columns the user may not edit on both sides. External cells are addressed as
        /// mInternal.ColumnsCount plus the external column index, because every row holds all
        /// internal cells first. The address cell is writable only in CUSTOM address mode, which
        /// matches the mode in which GetAddressFromSignal honours stored addresses.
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
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per pair, in list order: internal cells, then external cells, then the
        /// conversion cells when conversions are enabled. The back colour is chosen in priority
        /// order: general, then virtual, then the default colour when cell 1 converts to true;
        /// other rows keep their style. The fore colour marks rows whose LG device is disabled. Any
        /// exception returns no rows and a message with the exception text appended.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> dataGridViewRowList = new List<DataGridViewRow>();
            try
            {
                for (int index = 0; index < mInternal.MbsObjects.Count; index++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataGridViewRow, index);
                    mExternal.PopulateRow(ref dataGridViewRow, index);

                    //Specific For this project
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref dataGridViewRow, index);
                    }

                    // Worked out once per row and applied to every cell.
                    Color foreColor = GetRowForeColor(index);

                    foreach (DataGridViewCell dataGridViewCell in dataGridViewRow.Cells)
                    {
                        if (mInternal.MbsObjects[index].IsGeneral)
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        else if (mInternal.MbsObjects[index].IsVirtual)
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else if (Convert.ToBoolean(dataGridViewRow.Cells[1].Value))
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;

                        dataGridViewCell.Style.ForeColor = foreColor;
                    }
                    dataGridViewRowList.Add(dataGridViewRow);
                    // Visibility and read-only flags change the row object itself, so the entry
                    // already added to the list carries them.
                    ApplyRowVisualization(dataGridViewRow, index);
                    CheckThisRowSpecific(dataGridViewRow, -1);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                return false;
            }
            rows = dataGridViewRowList;
            errorMessage = "";
            return true;
        }
        /// <summary>
        /// Appends two cells: a text cell listing the pair's filters and operations, and a button
        /// cell. The button shows "-" when neither side has any filter or operation, and the
        /// enabled text otherwise. Clicking it opens the conversion selector for the pair. The
        /// button is read-only on virtual rows.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            #region Conversions Cells
            DataGridViewTextBoxCell numCell = new DataGridViewTextBoxCell { Value = "" };
            DataGridViewTextButtonCell buttonCell = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (object o, TextButton.TextButtonEventArgs e) =>
                {
                    // The handler works from the grid's current selection, not from the row it was
                    // built for. It takes the first selected cell, uses the 1-based number in that
                    // row's column 0, minus one, as the object index, and updates the cell
                    // immediately to the left of the clicked cell.
                    Control originControl = (Control)o;
                    DataGridViewSelectedCellCollection selectedCells = ((DataGridView)originControl.Parent.Parent).SelectedCells;
                    DataGridViewCell cent = selectedCells[0];
                    int rowIndex = Convert.ToInt32(cent.OwningRow.Cells[0].Value) - 1;
                    DataGridViewCell cellConvText = ((DataGridView)originControl.Parent.Parent).Rows[cent.RowIndex].Cells[cent.ColumnIndex - 1];
                    ConversionObject tempConvObjInternal = new ConversionObject(mInternal.MbsObjects[rowIndex]);
                    ConversionObject tempConvObjExternal = new ConversionObject(mExternal.LgObjects[rowIndex]);

                    // The dialog works on ConversionObject copies. Only when SaveResults is set
                    // are both objects replaced and the text and button label refreshed, and only
                    // then is the project marked as needing save.
                    using (frmSelectConversion selectConversionForm = new frmSelectConversion(mFilters, mOperations, tempConvObjInternal, tempConvObjExternal, Internal_Protocol.MBS, External_Protocol.PA))
                    {
                        selectConversionForm.StartPosition = FormStartPosition.CenterParent;
                        selectConversionForm.ShowDialog();

                        if (selectConversionForm.SaveResults)
                        {
                            //Update cell
                            mInternal.MbsObjects[rowIndex] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[rowIndex], selectConversionForm.InternalObject);
                            mExternal.LgObjects[rowIndex] = JalvirixConversion.ReplaceConversions(mExternal.LgObjects[rowIndex], selectConversionForm.ExternalObject);
                            if (selectConversionForm.InternalObject.FilterIDs.Count == 0 && selectConversionForm.InternalObject.OperationIDs.Count == 0 &&
                            selectConversionForm.ExternalObject.FilterIDs.Count == 0 && selectConversionForm.ExternalObject.OperationIDs.Count == 0)
                            {
                                cellConvText.Value = "";
                                e.Text = "-";
                            }
                            else
                            {
                                cellConvText.Value = JalvirixConversion.CreateStringFromConversions(selectConversionForm.InternalObject.FilterIDs, selectConversionForm.InternalObject.OperationIDs,
                                    selectConversionForm.ExternalObject.FilterIDs, selectConversionForm.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            UpdateNeedSave("", e);
                        }
                    }
                    // Marked handled whether or not the dialog was saved.
                    e.Handled = true;
                }
            };
            if (mInternal.MbsObjects[i].FilterIDs.Count == 0 && mInternal.MbsObjects[i].OperationIDs.Count == 0 &&
                mExternal.LgObjects[i].FilterIDs.Count == 0 && mExternal.LgObjects[i].OperationIDs.Count == 0)
            {
                numCell.Value = "";
                buttonCell.Value = "-";
            }
            else
            {
                numCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs,
                            mExternal.LgObjects[i].FilterIDs, mExternal.LgObjects[i].OperationIDs);
                buttonCell.Value = Properties.Resources.text_enabled;
            }

            row.Cells.Add(numCell);
            row.Cells.Add(buttonCell);

            if (mInternal.MbsObjects[i].IsVirtual)
            {
                buttonCell.ReadOnly = true;
            }
            #endregion

        }
        /// <summary>
        /// Splits an edited grid row in two by column count. The first internal-count cells go to
        /// mInternal.SaveThisRow and the next external-count cells go to mExternal.SaveThisRow.
        /// Each cell is cloned and its value copied explicitly, so each side receives a row of its
        /// own. The object index comes from the 1-based number in column 0, not from rowIndex.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempDataRow = new DataGridViewRow();
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            //Update internal object parameters
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell dataGridViewCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataGridViewCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(dataGridViewCell);
            }
            mInternal.SaveThisRow(tempDataRow, idxConfig);

            //Update external object parameters
            tempDataRow = new DataGridViewRow();
            //First, create a copy of the objects of the row with the modified row
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell dataGridViewCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                dataGridViewCell.Value = oldDataRow.Cells[i].Value;
                tempDataRow.Cells.Add(dataGridViewCell);
            }
            mExternal.SaveThisRow(tempDataRow, idxConfig);

            // Runs after both saves, so the address recorded is the one just saved.
            StoreUserAddress(idxConfig);
        }
        /// <summary>
        /// Records the object's current address, its IsEnabled flag and whether the mode is CUSTOM
        /// in AddressesStorer, keyed by signal index and unit index, with outdoor and port set to
        /// -1. GetAddressFromSignal and CreateLGMBSObject read this entry back when signals are
        /// recreated, so the user's choice survives a rebuild.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            HvacCharacter tempCharacter = new HvacCharacter()
            {
                Signal = mExternal.LgObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.LgObjects[idxConfig].IUIndex,
                OuIndex = -1,
                PortIndex = -1
            };
            AddressesStorer.AddItem(tempCharacter, mInternal.MbsObjects[idxConfig].Address.ToString(), mInternal.MbsObjects[idxConfig].IsEnabled, mInternal.AddressMode == MbsAddressMode.CUSTOM);
        }
        /// <summary>
        /// Removes the pair at the same position from both lists, so they stay aligned, then
        /// renumbers both sides. Callers such as DeleteUnitSignals pass ConfigIDs and delete from
        /// the highest down, so each removal leaves the positions still to be removed unchanged.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.LgObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }
        /// <summary>
        /// Fixed objects cannot be removed. Every object CreateLGMBSObject builds here is created
        /// with isFixed set.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.MbsObjects[index].IsFixed)
            {
                return false;
            }
            return true;
        }
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.MbsObjects[index].IsVirtual)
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
        /// Grey text marks rows whose LG device is disabled, whatever the Modbus enabled flag says.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.LgObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;
            else
                return Color.Black;
        }
        #endregion
        #endregion

        #region Check Project
        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure: at least one enabled
        /// Modbus object, the Modbus parameters, the LG parameters, the license, and then the
        /// per-object checks. The object checks report the first bad row through firstError, where
        /// -1 means none. In that case errorMessage holds the "0" returned by CheckObjects.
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
            else if (!mInternal.CheckMBSParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.MB.Internal.Resources.error_params;
                return false;
            }
            else if (!mExternal.CheckLGParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            else if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            errorMessage = CheckObjects(ref firstError);

            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }

            error = ErrorCheckProject.SIGNAL;
            return false;
        }
        /// <summary>
        /// Checks only Modbus objects whose own IsEnabled is set; the LG device state is not
        /// consulted here. The internal side's text is returned, with "0" meaning no error.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<MbsObject> allEnabled = mInternal.MbsObjects.Where(x => x.IsEnabled).ToList();

            string res = mInternal.CheckProjectObjects(allEnabled, ref firstError);
            if (res != "0")
                return res;

            return "0";
        }
        public override void UpdateConversionIndexes()
        {
            /*In Signals table*/
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            /*In Signals table*/
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Refills the enabled lists with the same selection as PreXBLActions so each side can
        /// count against its license limits. Unlike PreXBLActions, the LG entries are the original
        /// objects, not copies. The lists are emptied again only on success; after a failed check
        /// they remain filled.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledLGObjects = new List<LGObject>();
            /*at first, select all enabled MBS Objects. Copy the Object to the Temp Table*/
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.LgObjects[i]))
                {
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]) { ExternalID = (short)mInternal.EnabledMbsObjects.Count });
                    mExternal.EnabledLGObjects.Add(mExternal.LgObjects[i]);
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
            mExternal.EnabledLGObjects.Clear();

            errorMessage = "";
            return true;
        }
        #endregion

        #region Signals_Tab_Utils
        /// <summary>
        /// Hides the two controls cb_autoBacName and b_autoEnumBacInstance and sends the tab's
        /// auto-enumeration requests to AutoEnumRegister.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }
        /// <summary>
        /// The sender carries the start value and increment, and e.Args[0] holds the selected
        /// cells. Addresses are stored only if mInternal.AutoEnumRegisters reports success. Each
        /// selected cell's row is mapped to its object through column 0 minus one, so several
        /// selected cells in one row store that row's address once per cell.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct _enumStruct = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedRows = (DataGridViewSelectedCellCollection)e.Args[0];

            if (!mInternal.AutoEnumRegisters(_enumStruct.StartIndex, _enumStruct.Increment, selectedRows, 0))
                return;

            foreach (DataGridViewCell s in selectedRows)
                StoreUserAddress(Convert.ToInt32(s.OwningRow.Cells[0].Value) - 1);

            UpdateNeedSave(sender, e);
        }
        #endregion

        #region Move Row
        /// <summary>
        /// Swaps the 1-based numbers of two rows. Each number is written both in column 0 and in
        /// the first external cell (column mInternal.ColumnsCount), so both halves of a row show
        /// the same number. Example: a row numbered 5 moved above row 4 ends up showing 4, and the
        /// other row shows 5.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int num = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = num.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = num.ToString();
        }
        #endregion

        #region Form Utils
        /// <summary>
        /// Subscribes to the Modbus form and restricts it so that only the address mode can be
        /// changed. Byte order, update mode, register base and slave address mode are disabled, and
        /// the model's register base is set to BASE_0, whatever it held before.
        /// </summary>
        public override Form LoadInternalForm()
        {

            frmInternalMBS frmInternalMbsGeneric = (frmInternalMBS)GetInternalForm();

            frmInternalMbsGeneric.UpdateInfo += UpdateInfoInternal;
            frmInternalMbsGeneric.AddressModeChanged += AddressModeChanged;
            frmInternalMbsGeneric.SetByteOrderEnabled(false);
            frmInternalMbsGeneric.SetUpdateModeEnabled(false);
            frmInternalMbsGeneric.SetAddressModeEnabled(true);
            frmInternalMbsGeneric.SetRegisterBaseEnabled(false);
            frmInternalMbsGeneric.SetSlaveAddressModeEnabled(false);
            mInternal.RegisterBase = Protocols.MB.ModbusBase.BASE_0;
            return frmInternalMbsGeneric;
        }
        /// <summary>
        /// Hooks every LG form event to the handlers below and prepares the form to be embedded as
        /// a child control: not top level, scrollable and docked to fill. The temperature-mode
        /// selector is shown because UpdateTemperatureMode rebuilds the signals when it changes.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalLG frmExternalLg = (frmExternalLG)GetExternalForm();
            frmExternalLg.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            frmExternalLg.AddRemoveUnit += AddRemoveUnit;
            frmExternalLg.ModifyUnit += ModifyUnit;
            frmExternalLg.InitializeUnits += InitializeUnits;
            frmExternalLg.StopUpdate += StopUpdate;
            frmExternalLg.UpdateTemperatureMode += UpdateTemperatureMode;
            frmExternalLg.UpdateConfigurationSlave += UpdateConfigurationSlave;
            frmExternalLg.ModifyConfiguration += ModifyConfiguration;
            frmExternalLg.ShowTempMode(true);
            frmExternalLg.StopUpdate += StopUpdate;
            frmExternalLg.TopLevel = false;
            frmExternalLg.AutoScroll = true;
            frmExternalLg.Dock = DockStyle.Fill;
            return frmExternalLg;
        }
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBS frmInternalTcp = (frmInternalMBS)_form;
            mInternal.LoadFormOptions(frmInternalTcp);
        }
        /// <summary>
        /// Passes _mComm, which is still null unless InitializeExternalComms has already run.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalLG frmExternalLg = (frmExternalLG)_form;
            mExternal.LoadFormOptions(frmExternalLg, _mComm);
        }
        /// <summary>
        /// Keeps the communication object for later LoadExternalConfigOptions calls and gives the
        /// form the unit limit that UpdateProjectLicense set.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalLG frmExternalLg = (frmExternalLG)frmExternal;
            _mComm = commObject;
            frmExternalLg.InitializeComms(_mComm);
            frmExternalLg.InitializeLicense(mExternal.MaxUnits);
        }
        #endregion

        #region Communications
        /// <summary>
        /// Strips up to two trailing line-break characters, so "\r\n" is fully removed. It then
        /// routes the line by its first character: "0" goes to the Modbus parser and anything else
        /// to the LG parser. If either parser throws, the caller receives id -1 and value -1.0.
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
                /*Internal protocol*/
                if (line.StartsWith("0"))
                {
                    // Only the internal parser fills stringValue.
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else  /*External protocol*/
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);

                id = -1;
                value = -1.0;
            }
        }
        /// <summary>
        /// Column index 1 selects the Modbus write line; every other column builds an LG write
        /// line. On an exception the caller receives an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string lineToWrite = "";
            try
            {
                if (columnIndex == 1)
                {
                    lineToWrite = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    lineToWrite = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return lineToWrite;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                return "";
            }
        }
        /// <summary>
        /// Same routing as CreateUpdateValueLine: column 1 asks the Modbus side, any other column
        /// asks the LG side. An exception yields an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string result;

                if (columnIndex == 1)
                {
                    result = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    result = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return result;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return "";
            }
        }
        /// <summary>
        /// Returns both requests, Modbus first. If either side throws, both entries are empty
        /// strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception e)
            {
                string[] result = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return result;
            }
        }
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }
        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// The Modbus side decides through three flags which follow-ups are needed, and each flag
        /// raises its event on its own. For updateNameColumn, the address column header is replaced
        /// with the text from GetNameColumnByBase.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needSave = false;
            bool needsUpdateSignals = false;
            bool updateNameColumn = false;
            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref needsUpdateSignals, ref updateNameColumn);

            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
            if (needsUpdateSignals)
            {
                UpdateSignalsGridView("", e);
            }
            if (updateNameColumn)
            {
                UpdateColumnNameGridView(mInternal.COL_ADDRESS, new MyEventArgs() { Args = mInternal.GetNameColumnByBase() });
            }
        }
        /// <summary>
        /// The form sends the new MbsAddressMode as the sender. Switching to FIXED discards every
        /// stored user address and resets each object to its computed address. CUSTOM keeps the
        /// current addresses. In both cases the grid is refreshed and the project is marked as
        /// needing save.
        /// </summary>
        private void AddressModeChanged(object sender, EventArgs e)
        {
            mInternal.AddressMode = (MbsAddressMode)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                    {
                        // Clearing the store means that a later switch back to CUSTOM starts with
                        // no stored addresses. In FIXED mode GetAddressFromSignal ignores the
                        // store anyway.
                        AddressesStorer = new StoredHvacAddresses();
                        ChangeObjectAddresses();
                        break;
                    }
                case MbsAddressMode.CUSTOM:
                    break;
            }

            UpdateSignals(null, new EventArgs());
        }
        /// <summary>
        /// Recomputes each Modbus address from its LG partner's unit and signal index, stores a
        /// modified copy, and pushes the new value to the grid row given by the object's ConfigID.
        /// </summary>
        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                MbsObject tempObj = new MbsObject(mInternal.MbsObjects[i]);
                LGObject tempExtObj = new LGObject(mExternal.LgObjects[i]);

                tempObj.Address = GetAddressFromSignal(tempExtObj.IUIndex, tempExtObj.SignalSpecIndex);

                mInternal.MbsObjects[i] = tempObj;
                UpdateThisSignalGridView(new CellModificationModel { ColIndex = mInternal.COL_ADDRESS, NewValue = tempObj.Address.ToString(), ObjIndex = -1, RowIndex = tempObj.ConfigID }, new EventArgs());
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }
        /// <summary>
        /// e.Args holds the unit's position in UnitList, whether to refresh the grid and whether to
        /// mark the project for saving. If the unit is unchanged, the events fire only when both
        /// flags are set. Otherwise a copy of the unit is stored. A now-disabled unit loses its
        /// signals, and a unit going from disabled to enabled gets a new block. A unit that stays
        /// enabled keeps its existing signals here.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs pairs = (MyEventArgs)e;
            LGIUUnit tempUnit = new LGIUUnit((LGIUUnit)sender);

            int idx = (int)pairs.Args[0];
            bool toUpdate = (bool)pairs.Args[1];
            bool needToSave = (bool)pairs.Args[2];

            bool oldState = mExternal.UnitList[idx].Enabled;
            bool newState = tempUnit.Enabled;

            if (JalvirixLG.LGUnitsEqual(tempUnit, mExternal.UnitList[idx]))
            {
                if (toUpdate && needToSave)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }
            mExternal.UnitList[idx] = tempUnit;

            if (!mExternal.UnitList[idx].Enabled)
            {
                DeleteUnitSignals(mExternal.UnitList[idx]);
            }
            else if (newState && !oldState) //Only create if the unit previously was not enabled
            {
                CreateUnitSignals(mExternal.UnitList[idx]);
            }

            // Past the early return, toUpdate alone raises both events and the save flag is not
            // read.
            if (toUpdate)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }
        /// <summary>
        /// A disabled unit is only stored: its signals stay and no save event is raised. An enabled
        /// unit that changed gets its whole block deleted and rebuilt so the signals follow its
        /// current type. Save is raised for every enabled change, and a grid refresh only when
        /// requested.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs pairs = (MyEventArgs)e;
            LGIUUnit tempUnit = new LGIUUnit((LGIUUnit)sender);
            int idx = (int)pairs.Args[0];
            bool toUpdate = (bool)pairs.Args[1];
            if (JalvirixLG.LGUnitsEqual(tempUnit, mExternal.UnitList[idx]))
            {
                return;
            }
            mExternal.UnitList[idx] = tempUnit;

            if (!tempUnit.Enabled)
            {
                return;
            }
            DeleteUnitSignals(mExternal.UnitList[idx]);
            CreateUnitSignals(mExternal.UnitList[idx]);
            if (toUpdate)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }
        /// <summary>
        /// The form supplies the arguments in this order: [0] controller config, [1] interframe
        /// timeout, [2] polling timeout, [3] PDI flag. Changing PdiEnabled here does not add or
        /// remove accumulated-power signals. Only blocks created later by CreateUnitSignals read
        /// the new value.
        /// </summary>
        private void ModifyConfiguration(object sender, EventArgs e)
        {
            MyEventArgs pairs = (MyEventArgs)e;
            mExternal.TimeoutPolling = (int)pairs.Args[2];
            mExternal.TimeoutInterframe = (int)pairs.Args[1];
            mExternal.SlavesConfig = (LGControllerConfig)pairs.Args[0];
            mExternal.PdiEnabled = (bool)pairs.Args[3];
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Rebuilds both lists from nothing. It clears them, adds the general block at ConfigID 0,
        /// and then adds a block for each enabled unit in UnitList order. Settings on the old
        /// objects are lost unless the caller restores them, as RecreateSignals does.
        /// </summary>
        private void InitializeUnitsConfig()
        {
            mInternal.MbsObjects.Clear();
            mExternal.LgObjects.Clear();
            // Nothing is left to delete because the lists were just cleared, so this only creates
            // the 19 general pairs.
            InitializeGlobalSignals();

            for (int i = 0; i < mExternal.UnitList.Count; i++)
            {
                if (mExternal.UnitList[i].Enabled)
                {
                    CreateUnitSignals(mExternal.UnitList[i]);
                }
            }
            UpdateNeedSave("", new EventArgs());
            UpdateSignalsGridView("", new EventArgs());
        }
        /// <summary>
        /// Deletion comes first because CreateGlobalSignals does nothing while any general (IUIndex
        /// -1) LG object exists.
        /// </summary>
        private void InitializeGlobalSignals()
        {
            DeleteGlobalSignals();
            CreateGlobalSignals();
        }
        /// <summary>
        /// Inserts the general block starting at configIDOffset, default 0. IncrementIdxConfig on
        /// both sides is given configIDOffset - 1 and the block size, shifting existing ConfigIDs
        /// to free the range. The 19 pairs are then created, and both lists are re-sorted by
        /// ConfigID so list positions match ConfigIDs again. It is skipped when general LG objects
        /// already exist.
        /// </summary>
        public void CreateGlobalSignals(int configIDOffset = 0)
        {
            /*************************************
             * INTERNAL SMALLBMS SIGNALS/OBJECTS & CONVERSIONS
             *************************************/
            if (mExternal.LgObjects.Where(x => x.IUIndex == -1).ToList().Count == 0)
            {
                int num = GLOBAL_SIGNALS_COUNT;
                mInternal.IncrementIdxConfig(configIDOffset - 1, num);
                mExternal.IncrementIdxConfig(configIDOffset - 1, num);
                CreateGlobalSignalsWithParams(configIDOffset);
                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.LgObjects = mExternal.LgObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }
        /// <summary>
        /// With position -1 the block starts at the current Modbus count; otherwise position is the
        /// first ConfigID. Each general signal gets a Modbus object and an LG object with the same
        /// ConfigID. The two halves list the signals in the same order, so their counters stay in
        /// step. All general Modbus objects are 16-bit, read/write value 1, fixed, virtual and
        /// general.
        /// </summary>
        private void CreateGlobalSignalsWithParams(int position)
        {
            int num;
            if (position == -1)
            {
                num = mInternal.MbsObjects.Count;
            }
            else
            {
                num = position;
            }
            //General

            int configIDOffset = num;
            // Each call uses the current counter and then advances it. The last call does not
            // advance it, so the block ends at start + 18.
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_ON, configIDOffset++, 16, 0, -1, 1, true, true, true, 0);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_OFF, configIDOffset++, 16, 0, -1, 1, true, true, true, 1);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_MODE_AUTO, configIDOffset++, 16, 0, -1, 1, true, true, true, 2);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_MODE_HEAT, configIDOffset++, 16, 0, -1, 1, true, true, true, 0);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_MODE_DRY, configIDOffset++, 16, 0, -1, 1, true, true, true, 3);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_MODE_FAN, configIDOffset++, 16, 0, -1, 1, true, true, true, 4);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_MODE_COOL, configIDOffset++, 16, 0, -1, 1, true, true, true, 1);
            CreateLGMBSObject(-1, SIG_MBS_LG_VANE_ON, configIDOffset++, 16, 0, -1, 1, true, true, true, 0);
            CreateLGMBSObject(-1, SIG_MBS_LG_VANE_OFF, configIDOffset++, 16, 0, -1, 1, true, true, true, 1);
            CreateLGMBSObject(-1, SIG_MBS_LG_VANE_MODE_NORMAL, configIDOffset++, 16, 0, -1, 1, true, true, true, 1);
            CreateLGMBSObject(-1, SIG_MBS_LG_VANE_MODE_HEATER, configIDOffset++, 16, 0, -1, 1, true, true, true, 0);
            CreateLGMBSObject(-1, SIG_MBS_LG_VANE_MODE_AUTO, configIDOffset++, 16, 0, -1, 1, true, true, true, 2);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_FANSPEED_AUTO, configIDOffset++, 16, 0, -1, 1, true, true, true, 1);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_FANSPEED_LOW, configIDOffset++, 16, 0, -1, 1, true, true, true, 0);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_FANSPEED_MED, configIDOffset++, 16, 0, -1, 1, true, true, true, 3);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_FANSPEED_HIGH, configIDOffset++, 16, 0, -1, 1, true, true, true, 4);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_VANE_POSITION_ON, configIDOffset++, 16, 0, -1, 1, true, true, true, 0);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_VANE_POSITION_OFF, configIDOffset++, 16, 0, -1, 1, true, true, true, 1);
            CreateLGMBSObject(-1, SIG_MBS_LG_ALL_SETPOINT, configIDOffset, 16, 1, -1, 1, true, true, true, 8);

            /*************************************
            * External internal LG SIGNALS/OBJECTS
            *************************************/
            if (position == -1)
            {
                num = mInternal.MbsObjects.Count;
            }
            else
            {
                num = position;
            }
            //General
            configIDOffset = num;
            // Arguments are evaluated left to right, so the first and second arguments both
            // receive the current counter, which advances afterwards. The first call passes
            // (start, start), the next (start+1, start+1).
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 0, SIG_MBS_LG_ALL_ON);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 0, SIG_MBS_LG_ALL_OFF);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 3, SIG_MBS_LG_ALL_MODE_AUTO);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 3, SIG_MBS_LG_ALL_MODE_HEAT);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 3, SIG_MBS_LG_ALL_MODE_DRY);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 3, SIG_MBS_LG_ALL_MODE_FAN);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 3, SIG_MBS_LG_ALL_MODE_COOL);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 13, SIG_MBS_LG_VANE_ON);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 13, SIG_MBS_LG_VANE_OFF);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 12, SIG_MBS_LG_VANE_MODE_NORMAL);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 12, SIG_MBS_LG_VANE_MODE_HEATER);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 12, SIG_MBS_LG_VANE_MODE_AUTO);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 5, SIG_MBS_LG_ALL_FANSPEED_AUTO);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 5, SIG_MBS_LG_ALL_FANSPEED_LOW);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 5, SIG_MBS_LG_ALL_FANSPEED_MED);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 5, SIG_MBS_LG_ALL_FANSPEED_HIGH);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 4, SIG_MBS_LG_ALL_VANE_POSITION_ON);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, -1, true, true, false, 4, SIG_MBS_LG_ALL_VANE_POSITION_OFF);
            mExternal.CreateLGObject(configIDOffset, configIDOffset, -1, true, true, false, 6, SIG_MBS_LG_ALL_SETPOINT);
        }
        /// <summary>
        /// Removes every general LG object and its Modbus partner, from the highest ConfigID down,
        /// so each removal leaves the positions still to be removed unchanged.
        /// </summary>
        private void DeleteGlobalSignals()
        {
            List<LGObject> globalSignalsList = mExternal.LgObjects.Where(x => x.IUIndex == -1).ToList().OrderByDescending(x => x.ConfigID).ToList();

            foreach (LGObject obj in globalSignalsList)
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// The sender is the form's full unit list, and copies of its units replace UnitList. Every
        /// unit signal (IUIndex not -1) is removed from the highest ConfigID down, leaving the
        /// general block in place. Each enabled unit then gets a new block in list order.
        /// </summary>
        private void InitializeUnits(object sender, EventArgs e)
        {

            List<LGIUUnit> _mUnits = (List<LGIUUnit>)sender;
            mExternal.UnitList = new List<LGIUUnit>();
            foreach (LGIUUnit unit in _mUnits)
            {
                mExternal.UnitList.Add(new LGIUUnit(unit));
            }

            List<LGObject> unitLGSignalsList = mExternal.LgObjects.Where(x => x.IUIndex != -1).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (LGObject obj in unitLGSignalsList)
            {
                DeleteObject(obj.ConfigID);
            }

            foreach (LGIUUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    CreateUnitSignals(unit);
                }
            }
            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }
        /// <summary>
        /// Stores a changed unit without touching signals or the grid; only the save flag is
        /// raised.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs pairs = (MyEventArgs)e;
            LGIUUnit tempUnit = new LGIUUnit((LGIUUnit)sender);
            int idx = (int)pairs.Args[0];

            if (JalvirixLG.LGUnitsEqual(tempUnit, mExternal.UnitList[idx]))
            {
                return;
            }
            mExternal.UnitList[idx] = tempUnit;
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Signal names contain the allowed-value text, which depends on the temperature mode, so
        /// all signals are rebuilt. ToList copies the lists, so the snapshot keeps the old objects
        /// after the model lists are replaced, and RestoreUserConfig copies their enabled flags
        /// back. Passing UnitList itself to InitializeUnits works because that method assigns a new
        /// list before reading units from the old one.
        /// </summary>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            mExternal.TemperatureMode = (LgTemperatureMode)sender;
            List<MbsObject> _mbsTempObjects = mInternal.MbsObjects.ToList();
            List<LGObject> _lgTempObjects = mExternal.LgObjects.ToList();

            InitializeGlobalSignals();
            InitializeUnits(mExternal.UnitList, new EventArgs());
            RestoreUserConfig(_mbsTempObjects, _lgTempObjects);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Rebuilds only the unit blocks, keeping the general block, and then restores the enabled
        /// flags from the snapshot.
        /// </summary>
        private void UpdateConfigurationSlave(object sender, EventArgs e)
        {
            List<MbsObject> _mbsTempObjects = mInternal.MbsObjects.ToList();
            List<LGObject> _lgTempObjects = mExternal.LgObjects.ToList();

            InitializeUnits(mExternal.UnitList, new EventArgs());
            RestoreUserConfig(_mbsTempObjects, _lgTempObjects);
            UpdateNeedSave("", e);
        }
        #endregion

        #region Utils
        /// <summary>
        /// Removes the unit's pairs from the highest ConfigID down, so earlier removals do not
        /// shift the positions of later ones.
        /// </summary>
        private void DeleteUnitSignals(LGIUUnit unit)
        {
            List<LGObject> unitLGSignalsList = mExternal.LgObjects.Where(x => x.IUIndex == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (LGObject obj in unitLGSignalsList)
            {
                DeleteObject(obj.ConfigID);
            }

        }
        /// <summary>
        /// Inserts the unit's block right after the last signal of any lower-indexed unit or the
        /// general block, after shifting later ConfigIDs by the block size. GetSignalsToAdd must
        /// count exactly what CreateSignalsWithParams creates, or ConfigIDs would overlap or leave
        /// gaps. The final sort restores position equal to ConfigID.
        /// </summary>
        public void CreateUnitSignals(LGIUUnit unit)
        {
            // Example: with the 19 general signals at ConfigIDs 0 to 18 and no other units, unit 0
            // starts at 19. An AC unit without PDI then takes 19 to 29.
            int idConfigToInsert = CalculteIdToInsert(unit.Index);
            int toAdd = GetSignalsToAdd(unit, mExternal.PdiEnabled);
            mInternal.IncrementIdxConfig(idConfigToInsert - 1, toAdd);
            mExternal.IncrementIdxConfig(idConfigToInsert - 1, toAdd);
            CreateSignalsWithParams(unit, mExternal.PdiEnabled, idConfigToInsert);
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.LgObjects = mExternal.LgObjects.OrderBy(x => x.ConfigID).ToList();
        }
        /// <summary>
        /// Creates a unit's pairs according to its type. The Modbus half and the LG half test the
        /// same conditions in the same order, so the nth Modbus object and the nth LG object share
        /// a ConfigID. Block sizes: AC 11, DX 19, VENT 9, AWHP 17, plus one with PDI for any type
        /// but VENT. Signals whose names end in _S are created with read/write value 0 and the
        /// others with 2. Temperatures and setpoints use format 1.
        /// </summary>
        private void CreateSignalsWithParams(LGIUUnit unit, bool pdiEnabled, int configID = -1)
        {
            int num;
            if (configID == -1)
            {
                num = mInternal.MbsObjects.Count;
            }
            else
            {
                num = configID;
            }

            int index = unit.Index;
            /********************************************
             * INTERNAL LG SIGNALS/OBJECTS AND CONVERSIONS
             ********************************************/
            int configIDOffset = num;
            if (unit.Type != LGUnitType.VENT)
                CreateLGMBSObject(index, SIG_MBS_LG_IU_ONOFF, configIDOffset++, 16, 0, -1, 2, true, false, false);
            if (unit.Type == LGUnitType.AC)
                CreateLGMBSObject(index, SIG_MBS_LG_IU_MODE, configIDOffset++, 16, 0, -1, 2, true, false, false, 5);
            if (unit.Type == LGUnitType.DX || unit.Type == LGUnitType.AWHP)
                CreateLGMBSObject(index, SIG_MBS_LG_IU_MODE_DX_AWHP, configIDOffset++, 16, 0, -1, 2, true, false, false, 9);
            if (unit.Type != LGUnitType.AWHP)
                CreateLGMBSObject(index, SIG_MBS_LG_IU_FANSPEED, configIDOffset++, 16, 0, -1, 2, true, false, false);
            if (unit.Type == LGUnitType.AC)
                CreateLGMBSObject(index, SIG_MBS_LG_IU_VANEPOS, configIDOffset++, 16, 0, -1, 2, true, false, false);
            if ((unit.Type == LGUnitType.AC) || (unit.Type == LGUnitType.DX))
                CreateLGMBSObject(index, SIG_MBS_LG_IU_SETPOINT, configIDOffset++, 16, 1, -1, 2, true, false, false, 8);
            if (unit.Type != LGUnitType.VENT)
                CreateLGMBSObject(index, SIG_MBS_LG_IU_AMBTEMP_S, configIDOffset++, 16, 1, -1, 0, true, false, false);
            // Remote lock, error and error code are created for every unit type.
            CreateLGMBSObject(index, SIG_MBS_LG_IU_REMOTECONTROL, configIDOffset++, 16, 0, -1, 2, true, false, false);
            CreateLGMBSObject(index, SIG_MBS_LG_IU_UNIT_ERROR_S, configIDOffset++, 16, 0, -1, 0, true, false, false);
            CreateLGMBSObject(index, SIG_MBS_LG_IU_UNIT_ERRORCODE_S, configIDOffset++, 16, 0, -1, 0, true, false, false);
            if ((unit.Type == LGUnitType.VENT) || (unit.Type == LGUnitType.DX))
            {
                CreateLGMBSObject(index, SIG_MBS_LG_IU_VENT_ONOFF, configIDOffset++, 16, 0, -1, 2, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_VENT_MODE, configIDOffset++, 16, 0, -1, 2, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_FILTERALARM_S, configIDOffset++, 16, 0, -1, 0, true, false, false);
            }
            if (unit.Type == LGUnitType.DX)
            {
                CreateLGMBSObject(index, SIG_MBS_LG_IU_SUPPLYAIR_TEMP_S, configIDOffset++, 16, 1, -1, 0, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_OUTTEMP_S, configIDOffset++, 16, 1, -1, 0, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_HEATER, configIDOffset++, 16, 0, -1, 2, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_POWER_SAVING, configIDOffset++, 16, 0, -1, 2, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_RAPIDITY, configIDOffset++, 16, 0, -1, 2, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_HUMIDITY_S, configIDOffset++, 16, 0, -1, 0, true, false, false);
            }
            if (unit.Type == LGUnitType.AWHP)
            {
                CreateLGMBSObject(index, SIG_MBS_LG_IU_A2W_SETMODE_S, configIDOffset++, 16, 0, -1, 0, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_A2W_SETPOINT, configIDOffset++, 16, 1, -1, 2, true, false, false, 8);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_HOTWATER_ON_OFF, configIDOffset++, 16, 0, -1, 2, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_HOTWATER_ONLY_S, configIDOffset++, 16, 0, -1, 0, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_HOTWATER_SETPOINT, configIDOffset++, 16, 1, -1, 2, true, false, false, 8);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_WATER_INLET_TEMP_S, configIDOffset++, 16, 1, -1, 0, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_WATER_DISCH_TEMP_S, configIDOffset++, 16, 1, -1, 0, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_WATER_TANK_TEMP_S, configIDOffset++, 16, 1, -1, 0, true, false, false);
                CreateLGMBSObject(index, SIG_MBS_LG_IU_SOLAR_INLET_TEMP_S, configIDOffset++, 16, 1, -1, 0, true, false, false);
            }
            //PA Params
            CreateLGMBSObject(index, SIG_MBS_PA_IU_UNITTYPE_S, configIDOffset++, 16, 0, -1, 0, true, false, false);
            CreateLGMBSObject(index, SIG_MBS_PA_IU_COMMERROR_S, configIDOffset++, 16, 0, -1, 0, true, false, false);
            // The last signal in the block does not advance the counter. It is the only signal
            // with 32 bits.
            if (pdiEnabled && unit.Type != LGUnitType.VENT)
                CreateLGMBSObject(index, SIG_MBS_LG_IU_ACUM_POWER_S, configIDOffset, 32, 0, -1, 0, true, false, false);

            /*************************************
            * External internal LG SIGNALS/OBJECTS
            *************************************/
            if (configID == -1)
            {
                num = mExternal.LgObjects.Count;
            }
            else
            {
                num = configID;
            }
            // The LG half restarts from the same starting ConfigID as the Modbus half and uses the
            // same two-argument pattern, with both arguments receiving the current counter before
            // it advances.
            configIDOffset = num;
            if (unit.Type != LGUnitType.VENT)
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 0, SIG_MBS_LG_IU_ONOFF, -1, false);
            if (unit.Type == LGUnitType.AC)
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 3, SIG_MBS_LG_IU_MODE, 5, true);
            if (unit.Type == LGUnitType.DX || unit.Type == LGUnitType.AWHP)
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 3, SIG_MBS_LG_IU_MODE_DX_AWHP, 9, true);
            if (unit.Type != LGUnitType.AWHP)
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 5, SIG_MBS_LG_IU_FANSPEED, -1, false);
            if (unit.Type == LGUnitType.AC)
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 4, SIG_MBS_LG_IU_VANEPOS, -1, false);
            if ((unit.Type == LGUnitType.AC) || (unit.Type == LGUnitType.DX))
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 6, SIG_MBS_LG_IU_SETPOINT, 8, true);
            if (unit.Type != LGUnitType.VENT)
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 19, SIG_MBS_LG_IU_AMBTEMP_S, 8, true);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 1, SIG_MBS_LG_IU_REMOTECONTROL, -1, false);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 18, SIG_MBS_LG_IU_UNIT_ERROR_S, 6, true);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 18, SIG_MBS_LG_IU_UNIT_ERRORCODE_S, -1, false);

            if ((unit.Type == LGUnitType.VENT) || (unit.Type == LGUnitType.DX))
            {
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 13, SIG_MBS_LG_IU_VENT_ONOFF, -1, false);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 12, SIG_MBS_LG_IU_VENT_MODE, -1, false);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 11, SIG_MBS_LG_IU_FILTERALARM_S, -1, false);
            }
            if (unit.Type == LGUnitType.DX)
            {
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, SIG_MBS_LG_IU_HOTWATER_ON_OFF, SIG_MBS_LG_IU_SUPPLYAIR_TEMP_S, 8, true);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, SIG_MBS_LG_IU_HOTWATER_ONLY_S, SIG_MBS_LG_IU_OUTTEMP_S, 8, true);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 10, SIG_MBS_LG_IU_HEATER, -1, false);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 9, SIG_MBS_LG_IU_POWER_SAVING, -1, false);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 8, SIG_MBS_LG_IU_RAPIDITY, -1, false);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 7, SIG_MBS_LG_IU_HUMIDITY_S, -1, false);
            }
            if (unit.Type == LGUnitType.AWHP)
            {
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 15, SIG_MBS_LG_IU_A2W_SETMODE_S, -1, false);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 14, SIG_MBS_LG_IU_A2W_SETPOINT, 8, true);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 17, SIG_MBS_LG_IU_HOTWATER_ON_OFF, -1, false);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 28, SIG_MBS_LG_IU_HOTWATER_ONLY_S, -1, false);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 16, SIG_MBS_LG_IU_HOTWATER_SETPOINT, 8, true);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 30, SIG_MBS_LG_IU_WATER_INLET_TEMP_S, 8, true);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 31, SIG_MBS_LG_IU_WATER_DISCH_TEMP_S, 8, true);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 32, SIG_MBS_LG_IU_WATER_TANK_TEMP_S, 8, true);
                mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 33, SIG_MBS_LG_IU_SOLAR_INLET_TEMP_S, 8, true);
            }
            //PA Params
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 36, SIG_MBS_PA_IU_UNITTYPE_S);
            mExternal.CreateLGObject(configIDOffset, configIDOffset++, index, false, true, true, 35, SIG_MBS_PA_IU_COMMERROR_S);
            if (pdiEnabled && unit.Type != LGUnitType.VENT)
                mExternal.CreateLGObject(configIDOffset, configIDOffset, index, false, true, true, 34, SIG_MBS_LG_IU_ACUM_POWER_S, 7, true);
        }
        /// <summary>
        /// Builds one Modbus object whose description is the signal name followed by its allowed
        /// values in brackets, for example "On/Off (0-Off, 1-On)". The address comes from
        /// GetAddressFromSignal. The flag after the description comes from AddressesStorer, where
        /// StoreUserAddress saves IsEnabled, so a stored choice is applied again on recreation. The
        /// same value is passed as both of the first two arguments.
        /// </summary>
        private void CreateLGMBSObject(int unitIdx, int idxSignal, int idxConfigOffset, int lenBits, int format, int bit, int readWrite, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            bool address = AddressesStorer.GetActiveFromUnit(true, idxSignal, unitIdx, -1, -1);
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, GetSignalName(unitIdx, idxSignal) + " (" + GetAllowedValues(unitIdx, idxSignal) + ")", address, lenBits, format, GetAddressFromSignal(unitIdx, idxSignal), bit, readWrite, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);
        }
        /// <summary>
        /// In CUSTOM mode, a stored address for this signal and unit is used. Otherwise a general
        /// signal's address is its index (0 to 18). A unit signal's address is (unit index + 1) *
        /// 100 plus the offset from the switch, so each unit owns a block of 100. An unknown signal
        /// gives -1.
        /// </summary>
        private int GetAddressFromSignal(int IUIdx, int signalSpecIndex = 0)
        {
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM && AddressesStorer.Contains(signalSpecIndex, IUIdx, -1, -1, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalSpecIndex, IUIdx));
            }

            int result;
            // All units
            if (IUIdx == -1)
            {
                // General signals: each address equals the signal index.
                switch (signalSpecIndex)
                {
                    case SIG_MBS_LG_ALL_ON:
                        result = 0;
                        break;
                    case SIG_MBS_LG_ALL_OFF:
                        result = 1;
                        break;
                    case SIG_MBS_LG_ALL_MODE_AUTO:
                        result = 2;
                        break;
                    case SIG_MBS_LG_ALL_MODE_HEAT:
                        result = 3;
                        break;
                    case SIG_MBS_LG_ALL_MODE_DRY:
                        result = 4;
                        break;
                    case SIG_MBS_LG_ALL_MODE_FAN:
                        result = 5;
                        break;
                    case SIG_MBS_LG_ALL_MODE_COOL:
                        result = 6;
                        break;
                    case SIG_MBS_LG_VANE_ON:
                        result = 7;
                        break;
                    case SIG_MBS_LG_VANE_OFF:
                        result = 8;
                        break;
                    case SIG_MBS_LG_VANE_MODE_NORMAL:
                        result = 9;
                        break;
                    case SIG_MBS_LG_VANE_MODE_HEATER:
                        result = 10;
                        break;
                    case SIG_MBS_LG_VANE_MODE_AUTO:
                        result = 11;
                        break;
                    case SIG_MBS_LG_ALL_FANSPEED_AUTO:
                        result = 12;
                        break;
                    case SIG_MBS_LG_ALL_FANSPEED_LOW:
                        result = 13;
                        break;
                    case SIG_MBS_LG_ALL_FANSPEED_MED:
                        result = 14;
                        break;
                    case SIG_MBS_LG_ALL_FANSPEED_HIGH:
                        result = 15;
                        break;
                    case SIG_MBS_LG_ALL_VANE_POSITION_ON:
                        result = 16;
                        break;
                    case SIG_MBS_LG_ALL_VANE_POSITION_OFF:
                        result = 17;
                        break;
                    case SIG_MBS_LG_ALL_SETPOINT:
                        result = 18;
                        break;
                    default:
                        return -1;
                }
                return result;
            }

            //Specific units
            if (IUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_LG_IU_ONOFF:
                        result = 0;
                        break;
                    case SIG_MBS_LG_IU_MODE:
                        result = 1;
                        break;
                    // Shares offset 1 with SIG_MBS_LG_IU_MODE; a unit only ever has one of them.
                    case SIG_MBS_LG_IU_MODE_DX_AWHP:
                        result = 1;
                        break;
                    case SIG_MBS_LG_IU_FANSPEED:
                        result = 2;
                        break;
                    case SIG_MBS_LG_IU_VANEPOS:
                        result = 3;
                        break;
                    case SIG_MBS_LG_IU_SETPOINT:
                        result = 4;
                        break;
                    case SIG_MBS_LG_IU_AMBTEMP_S:
                        result = 5;
                        break;
                    case SIG_MBS_LG_IU_REMOTECONTROL:
                        result = 6;
                        break;
                    case SIG_MBS_LG_IU_UNIT_ERROR_S:
                        result = 7;
                        break;
                    case SIG_MBS_LG_IU_UNIT_ERRORCODE_S:
                        result = 8;
                        break;
                    case SIG_MBS_LG_IU_VENT_ONOFF:
                        result = 9;
                        break;
                    case SIG_MBS_LG_IU_VENT_MODE:
                        result = 10;
                        break;
                    case SIG_MBS_LG_IU_FILTERALARM_S:
                        result = 11;
                        break;
                    case SIG_MBS_LG_IU_SUPPLYAIR_TEMP_S:
                        result = 12;
                        break;
                    case SIG_MBS_LG_IU_OUTTEMP_S:
                        result = 13;
                        break;
                    case SIG_MBS_LG_IU_HEATER:
                        result = 14;
                        break;
                    case SIG_MBS_LG_IU_POWER_SAVING:
                        result = 15;
                        break;
                    case SIG_MBS_LG_IU_RAPIDITY:
                        result = 16;
                        break;
                    case SIG_MBS_LG_IU_HUMIDITY_S:
                        result = 17;
                        break;
                    case SIG_MBS_LG_IU_A2W_SETMODE_S:
                        result = 18;
                        break;
                    case SIG_MBS_LG_IU_A2W_SETPOINT:
                        result = 19;
                        break;
                    case SIG_MBS_LG_IU_HOTWATER_ON_OFF:
                        // From here the offset is written as the constant one below the case,
                        // which is the same index-minus-one rule as the cases above.
                        result = SIG_MBS_LG_IU_A2W_SETPOINT;
                        break;
                    case SIG_MBS_LG_IU_HOTWATER_ONLY_S:
                        result = SIG_MBS_LG_IU_HOTWATER_ON_OFF;
                        break;
                    case SIG_MBS_LG_IU_HOTWATER_SETPOINT:
                        result = SIG_MBS_LG_IU_HOTWATER_ONLY_S;
                        break;
                    case SIG_MBS_LG_IU_WATER_INLET_TEMP_S:
                        result = SIG_MBS_LG_IU_HOTWATER_SETPOINT;
                        break;
                    case SIG_MBS_LG_IU_WATER_DISCH_TEMP_S:
                        result = SIG_MBS_LG_IU_WATER_INLET_TEMP_S;
                        break;
                    case SIG_MBS_LG_IU_WATER_TANK_TEMP_S:
                        result = SIG_MBS_LG_IU_WATER_DISCH_TEMP_S;
                        break;
                    case SIG_MBS_LG_IU_SOLAR_INLET_TEMP_S:
                        result = SIG_MBS_LG_IU_WATER_TANK_TEMP_S;
                        break;
                    case SIG_MBS_PA_IU_UNITTYPE_S:
                        result = SIG_MBS_LG_IU_SOLAR_INLET_TEMP_S;
                        break;
                    case SIG_MBS_PA_IU_COMMERROR_S:
                        result = SIG_MBS_PA_IU_UNITTYPE_S;
                        break;
                    case SIG_MBS_LG_IU_ACUM_POWER_S:
                        result = SIG_MBS_PA_IU_COMMERROR_S;
                        break;
                    default:
                        return -1;
                }
                // Example: unit 2's setpoint, offset 4, gives 3 * 100 + 4 = 304. Unit 0's
                // accumulated power, offset 29, gives 129.
                return ((IUIdx + 1) * 100) + result;
            }
            return 0;
        }
        /// <summary>
        /// Counts the pairs CreateSignalsWithParams will create, testing the same conditions in the
        /// same order. AC gives 11, DX 19, VENT 9 and AWHP 17, with one more when PDI is on and the
        /// unit is not VENT.
        /// </summary>
        private int GetSignalsToAdd(LGIUUnit unit, bool pdiEnabled)
        {
            int num = 0;
            if (unit.Type != LGUnitType.VENT) num++;
            if (unit.Type == LGUnitType.AC) num++;
            if (unit.Type == LGUnitType.DX || unit.Type == LGUnitType.AWHP) num++;
            if (unit.Type != LGUnitType.AWHP) num++;
            if (unit.Type == LGUnitType.AC) num++;
            if ((unit.Type == LGUnitType.AC) || (unit.Type == LGUnitType.DX)) num++;
            if (unit.Type != LGUnitType.VENT) num++;
            num += 3;
            if ((unit.Type == LGUnitType.VENT) || (unit.Type == LGUnitType.DX)) num += 3;
            if (unit.Type == LGUnitType.DX) num += 6;
            if (unit.Type == LGUnitType.AWHP) num += 9;
            num += 2;
            if (pdiEnabled && unit.Type != LGUnitType.VENT) num += 1;
            return num;
        }
        /// <summary>
        /// Returns one past the highest ConfigID among LG objects of any lower unit index,
        /// including the general ones at -1, or 0 when there are none. Example: general signals at
        /// 0 to 18 and an AC unit 0 at 19 to 29 put unit 1 at 30.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit)
        {
            List<LGObject> _sorted = mExternal.LgObjects.Where(x => x.IUIndex < selectedUnit).ToList();
            if (_sorted.Count == 0)
                return 0;
            return _sorted.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }
        #endregion

        #region GridView
        /// <summary>
        /// External column indices are offset by the internal column count, matching the cell order
        /// of each row.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> list = new List<int>();
            int startIndex = 0;

            mInternal.GetVisibleColumns(list, startIndex);
            startIndex += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(list, startIndex);
            return list;
        }

        /// <summary>
        /// Adds the conversion headers only when ConversionsEnabled is true, which it never is in
        /// this project.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> list = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
            {
                list.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return list;
        }
        /// <summary>
        /// Internal columns are checked by the Modbus side and columns inside the external range by
        /// the LG side. Any column beyond both ranges, such as conversion cells, is allowed.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowed = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowed = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allowed = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowed;
        }
        /// <summary>
        /// Only the LG device state counts here, not the Modbus object's own flag.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.LgObjects[objectId]))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Only the Modbus side decides whether the value may be set.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rows come only from generated signals, so the grid treats them as fixed.
        /// </summary>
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
        #endregion

        #region Diagnostic
        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }
        /// <summary>
        /// Allowed values as the LG side describes them, using the current temperature mode.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            var obj = mExternal.LgObjects[objIndex];
            return JalvirixLG.GetSignalAllowedValues(obj.SignalIndex, obj.IUIndex, mExternal.TemperatureMode);
        }
        /// <summary>
        /// Uses the unit and signal index of the LG partner at the same position. This is the same
        /// text that CreateLGMBSObject puts in brackets in the Modbus description.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            var obj = mExternal.LgObjects[objIndex];
            return GetAllowedValues(obj.IUIndex, obj.SignalSpecIndex);
        }
        /// <summary>
        /// General signals are single-value commands written as 1, apart from the setpoint.
        /// Setpoints and ambient temperature are given as tenths of a degree in the project's
        /// temperature mode, for example 225 for 22.5ºC. Unknown signals return an empty string.
        /// </summary>
        private string GetAllowedValues(int IUIdx, int signalSpecIndex)
        {
            if (IUIdx == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_LG_ALL_ON:
                        return "1-On";
                    case SIG_MBS_LG_ALL_OFF:
                        return "1-Off";
                    case SIG_MBS_LG_ALL_MODE_AUTO:
                        return "1-Auto";
                    case SIG_MBS_LG_ALL_MODE_HEAT:
                        return "1-Heat";
                    case SIG_MBS_LG_ALL_MODE_DRY:
                        return "1-Dry";
                    case SIG_MBS_LG_ALL_MODE_FAN:
                        return "1-Fan";
                    case SIG_MBS_LG_ALL_MODE_COOL:
                        return "1-Cool";
                    case SIG_MBS_LG_VANE_ON:
                        return "1-On";
                    case SIG_MBS_LG_VANE_OFF:
                        return "1-Off";
                    case SIG_MBS_LG_VANE_MODE_NORMAL:
                        return "1-Normal";
                    case SIG_MBS_LG_VANE_MODE_HEATER:
                        return "1-Heater_Exchange";
                    case SIG_MBS_LG_VANE_MODE_AUTO:
                        return "1-Auto";
                    case SIG_MBS_LG_ALL_FANSPEED_AUTO:
                        return "1-Set Auto fan speed";
                    case SIG_MBS_LG_ALL_FANSPEED_LOW:
                        return "1-Set Low fan speed";
                    case SIG_MBS_LG_ALL_FANSPEED_MED:
                        return "1-Set Medium fan speed";
                    case SIG_MBS_LG_ALL_FANSPEED_HIGH:
                        return "1-Set High fan speed";
                    case SIG_MBS_LG_ALL_VANE_POSITION_ON:
                        return "1-Swing On";
                    case SIG_MBS_LG_ALL_VANE_POSITION_OFF:
                        return "1-Swing Off";
                    case SIG_MBS_LG_ALL_SETPOINT:
                        return ((mExternal.TemperatureMode == LgTemperatureMode.CELSIUS) ? ("x10ºC") : ("x10ºF"));
                    default:
                        return "";
                }
            }

            if (IUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_LG_IU_ONOFF:
                        return "0-Off, 1-On";
                    case SIG_MBS_LG_IU_MODE:
                        return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                    case SIG_MBS_LG_IU_MODE_DX_AWHP:
                        return "0-Auto, 1-Heat, 4-Cool";
                    case SIG_MBS_LG_IU_FANSPEED:
                        return "0-Auto, 1-Low, 2-Med, 3-High";
                    case SIG_MBS_LG_IU_VANEPOS:
                        return "0-Swing Off, 1-Swing On";
                    case SIG_MBS_LG_IU_SETPOINT:
                        return ((mExternal.TemperatureMode == LgTemperatureMode.CELSIUS) ? ("x10ºC") : ("x10ºF"));
                    case SIG_MBS_LG_IU_AMBTEMP_S:
                        if (mExternal.TemperatureMode == LgTemperatureMode.CELSIUS)
                        {
                            return "(-10…50ºC) x10ºC";
                        }
                        else
                        {
                            return "(14…122ºF) x10ºF";
                        }
                    case SIG_MBS_LG_IU_REMOTECONTROL:
                        return "0-Lock Disabled, 1-Lock Enabled";
                    case SIG_MBS_LG_IU_UNIT_ERROR_S:
                        return "0-No error, 1-Error";
                    case SIG_MBS_LG_IU_UNIT_ERRORCODE_S:
                        return "0-No Error, X-Error";
                    case SIG_MBS_LG_IU_VENT_ONOFF:
                        return "0-Off, 1-On";
                    case SIG_MBS_LG_IU_VENT_MODE:
                        return "0-Normal, 1-Heater_Exchange, 4-Auto";
                    case SIG_MBS_LG_IU_FILTERALARM_S:
                        return "0-Normal, 1-Alarm";
                    case SIG_MBS_LG_IU_SUPPLYAIR_TEMP_S:
                        return ((mExternal.TemperatureMode == LgTemperatureMode.CELSIUS) ? ("-10…50ºC") : ("14…122ºF"));
                    case SIG_MBS_LG_IU_OUTTEMP_S:
                        return ((mExternal.TemperatureMode == LgTemperatureMode.CELSIUS) ? ("-10…50ºC") : ("14…122ºF"));
                    case SIG_MBS_LG_IU_HEATER:
                        return "0-Off, 1-On";
                    case SIG_MBS_LG_IU_POWER_SAVING:
                        return "0-Off, 1-On";
                    case SIG_MBS_LG_IU_RAPIDITY:
                        return "0-Off, 1-On";
                    case SIG_MBS_LG_IU_HUMIDITY_S:
                        return "0-Off, 1-On";
                    case SIG_MBS_LG_IU_A2W_SETMODE_S:
                        return "0-Air, 1-Water";
                    case SIG_MBS_LG_IU_A2W_SETPOINT:
                        return ((mExternal.TemperatureMode == LgTemperatureMode.CELSIUS) ? ("Air (18…30ºC) / Water (6…80ºC)") : ("Air (64,4…86ºF) / Water (42,8…176ºF)"));
                    case SIG_MBS_LG_IU_HOTWATER_ON_OFF:
                        return "0-Off, 1-On";
                    case SIG_MBS_LG_IU_HOTWATER_ONLY_S:
                        return "0-Off, 1-On";
                    case SIG_MBS_LG_IU_HOTWATER_SETPOINT:
                        return ((mExternal.TemperatureMode == LgTemperatureMode.CELSIUS) ? ("30…80ºC") : ("86…176ºF"));
                    case SIG_MBS_LG_IU_WATER_INLET_TEMP_S:
                        return ((mExternal.TemperatureMode == LgTemperatureMode.CELSIUS) ? ("0…100ºC") : ("32…212ºF"));
                    case SIG_MBS_LG_IU_WATER_DISCH_TEMP_S:
                        return ((mExternal.TemperatureMode == LgTemperatureMode.CELSIUS) ? ("0…100ºC") : ("32…212ºF"));
                    case SIG_MBS_LG_IU_WATER_TANK_TEMP_S:
                        return ((mExternal.TemperatureMode == LgTemperatureMode.CELSIUS) ? ("0…100ºC") : ("32…212ºF"));
                    case SIG_MBS_LG_IU_SOLAR_INLET_TEMP_S:
                        return ((mExternal.TemperatureMode == LgTemperatureMode.CELSIUS) ? ("0…100ºC") : ("32…212ºF"));
                    case SIG_MBS_PA_IU_UNITTYPE_S:
                        return "0-Not defined, 1-AC, 2-VENT, 3-DX, 4-AWHP";
                    case SIG_MBS_PA_IU_COMMERROR_S:
                        return "0-No error, 1-Error";
                    case SIG_MBS_LG_IU_ACUM_POWER_S:
                        return "0…9999990 Wh";
                    default:
                        return "";
                }

            }
            return "";
        }
        /// <summary>
        /// Names are fixed texts, except the communication error name, which embeds the unit index
        /// as two hex digits, for example unit 10 gives "IU0A_Communication Error". Unknown signals
        /// get an empty name.
        /// </summary>
        private string GetSignalName(int IUIdx, int signalSpecIndex)
        {
            if (IUIdx == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_LG_ALL_ON:
                        return "On for AC, DX and AWHP (all the units)";
                    case SIG_MBS_LG_ALL_OFF:
                        return "Off for AC, DX and AWHP (all the units)";
                    case SIG_MBS_LG_ALL_MODE_AUTO:
                        return "Auto mode for AC, DX and AWHP (all units)";
                    case SIG_MBS_LG_ALL_MODE_HEAT:
                        return "Heat mode for AC, DX and AWHP (all units)";
                    case SIG_MBS_LG_ALL_MODE_DRY:
                        return "Dry mode for AC (all units)";
                    case SIG_MBS_LG_ALL_MODE_FAN:
                        return "Fan mode for AC (all units)";
                    case SIG_MBS_LG_ALL_MODE_COOL:
                        return "Cool mode for AC, DX and AWHP (all units)";
                    case SIG_MBS_LG_VANE_ON:
                        return "On for VENT and DX (all the units)";
                    case SIG_MBS_LG_VANE_OFF:
                        return "Off for VENT and DX (all the units)";
                    case SIG_MBS_LG_VANE_MODE_NORMAL:
                        return "Normal mode for VENT and DX (all units)";
                    case SIG_MBS_LG_VANE_MODE_HEATER:
                        return "Heater_Exchange mode for VENT and DX (all units)";
                    case SIG_MBS_LG_VANE_MODE_AUTO:
                        return "Auto mode for VENT and DX (all units)";
                    case SIG_MBS_LG_ALL_FANSPEED_AUTO:
                        return "Fan Speed AUTO (all the units)";
                    case SIG_MBS_LG_ALL_FANSPEED_LOW:
                        return "Fan Speed low (all units)";
                    case SIG_MBS_LG_ALL_FANSPEED_MED:
                        return "Fan Speed med (all units)";
                    case SIG_MBS_LG_ALL_FANSPEED_HIGH:
                        return "Fan Speed high (all units)";
                    case SIG_MBS_LG_ALL_VANE_POSITION_ON:
                        return "Vane Position Swing ON (all units)";
                    case SIG_MBS_LG_ALL_VANE_POSITION_OFF:
                        return "Vane Position Swing OFF (all units)";
                    case SIG_MBS_LG_ALL_SETPOINT:
                        return "Temperature Setpoint (all units)";
                    default:
                        return "";
                }
            }

            if (IUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_LG_IU_ONOFF:
                        return "On/Off";
                    case SIG_MBS_LG_IU_MODE:
                        return "Operation Mode";
                    case SIG_MBS_LG_IU_MODE_DX_AWHP:
                        return "Operation Mode";
                    case SIG_MBS_LG_IU_FANSPEED:
                        return "Fan Speed";
                    case SIG_MBS_LG_IU_VANEPOS:
                        return "Vane Position Swing";
                    case SIG_MBS_LG_IU_SETPOINT:
                        return "Temperature Setpoint";
                    case SIG_MBS_LG_IU_AMBTEMP_S:
                        return "Ambient Temperature";
                    case SIG_MBS_LG_IU_REMOTECONTROL:
                        return "Remote control lock";
                    case SIG_MBS_LG_IU_UNIT_ERROR_S:
                        return "Unit Error";
                    case SIG_MBS_LG_IU_UNIT_ERRORCODE_S:
                        return "Unit Error code";
                    case SIG_MBS_LG_IU_VENT_ONOFF:
                        return "Vent. On/Off";
                    case SIG_MBS_LG_IU_VENT_MODE:
                        return "Vent. Operation Mode";
                    case SIG_MBS_LG_IU_FILTERALARM_S:
                        return "Filter Alarm";
                    case SIG_MBS_LG_IU_SUPPLYAIR_TEMP_S:
                        return "Supply air temperature";
                    case SIG_MBS_LG_IU_OUTTEMP_S:
                        return "Outdoor Temperature";
                    case SIG_MBS_LG_IU_HEATER:
                        return "Heater";
                    case SIG_MBS_LG_IU_POWER_SAVING:
                        return "Power Saving";
                    case SIG_MBS_LG_IU_RAPIDITY:
                        return "Rapidity";
                    case SIG_MBS_LG_IU_HUMIDITY_S:
                        return "Humidity";
                    case SIG_MBS_LG_IU_A2W_SETMODE_S:
                        return "A2W setpoint mode";
                    case SIG_MBS_LG_IU_A2W_SETPOINT:
                        return "A2W setpoint";
                    case SIG_MBS_LG_IU_HOTWATER_ON_OFF:
                        return "Hotwater On/Off";
                    case SIG_MBS_LG_IU_HOTWATER_ONLY_S:
                        return "Hotwater only";
                    case SIG_MBS_LG_IU_HOTWATER_SETPOINT:
                        return "Hotwater setpoint";
                    case SIG_MBS_LG_IU_WATER_INLET_TEMP_S:
                        return "Water inlet temperature";
                    case SIG_MBS_LG_IU_WATER_DISCH_TEMP_S:
                        return "Water discharge temperature";
                    case SIG_MBS_LG_IU_WATER_TANK_TEMP_S:
                        return "Water tank temperature";
                    case SIG_MBS_LG_IU_SOLAR_INLET_TEMP_S:
                        return "Water solar temperature";
                    case SIG_MBS_PA_IU_UNITTYPE_S:
                        return "Unit type";
                    case SIG_MBS_PA_IU_COMMERROR_S:
                        return "IU" + IUIdx.ToString("X2") + "_Communication Error";
                    case SIG_MBS_LG_IU_ACUM_POWER_S:
                        return "Accumulated Power Consumption";
                    default:
                        return "";
                }
            }
            return "";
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
        /// The order is required: conversion tables are reset first, then the lists are
        /// snapshotted, all signals rebuilt, and the enabled flags restored from the snapshot.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            /*Store current configuration*/
            List<MbsObject> _mbsTempObjects = mInternal.MbsObjects.ToList();
            List<LGObject> _lgTempObjects = mExternal.LgObjects.ToList();
            /*Recreate Signals*/
            InitializeUnitsConfig();
            /*Retore configuration*/
            RestoreUserConfig(_mbsTempObjects, _lgTempObjects);
        }
        /// <summary>
        /// Matches each old pair to a new LG object with the same unit, signal spec index and
        /// signal index, and copies only the Modbus IsEnabled flag across. Addresses return through
        /// AddressesStorer when the objects are created. Old pairs without a match, for example
        /// from a removed unit or a changed type, are dropped. Both old lists must have the same
        /// length and be aligned by position.
        /// </summary>
        private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<LGObject> _userLGObjects)
        {
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                //Use LGobjects to find a match
                int idx = mExternal.LgObjects.FindIndex(x => x.IUIndex == _userLGObjects[i].IUIndex &&
                                                    x.SignalSpecIndex == _userLGObjects[i].SignalSpecIndex &&
                                                    x.SignalIndex == _userLGObjects[i].SignalIndex);
                if (idx != -1)
                {
                    mInternal.MbsObjects[idx].IsEnabled = _userMBSObjects[i].IsEnabled;
                }
            }
        }
        /// <summary>
        /// Clears and rebuilds the fixed operation table (ids 0 to 9) and remapping table (ids 0 to
        /// 7).
        /// </summary>
        private void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            //Op0 Remap In: 0; Out: 0
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.ARITH, -3, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.ARITH, -1, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LUT_REMAP, 7, 0, 0, 0));

            // In each remapping, the second argument equals the length of the two value arrays.
            // Remapping 5 pairs 0,1,2,3,4 with 4,1,2,3,0, which swaps 0 and 4 and keeps 1 to 3.
            // Remapping 7 pairs 0,1,4 with 4,1,0.
            mRemappings.Clear();
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 1, 0, 0, new float[] { 1f }, new float[] { 1f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 1, 0, 0, new float[] { 1f }, new float[] { 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 1, 0, 0, new float[] { 1f }, new float[] { 4f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0, 0, new float[] { 1f }, new float[] { 2f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 1, 0, 0, new float[] { 1f }, new float[] { 3f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 5, 0, 0, new float[] { 0, 1f, 2f, 3f, 4f }, new float[] { 4f, 1f, 2f, 3f, 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 2, 0, 0, new float[] { 0, 1f }, new float[] { 0, 255f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 3, 0, 0, new float[] { 0, 1f, 4f }, new float[] { 4f, 1f, 0 }));
        }

        /// <summary>
        /// Draws a border where two compared objects belong to different units, including between
        /// the general block and the first unit. objIndex equal to the list count means past the
        /// end, so no border is drawn. Any exception, such as an out-of-range lastIndex, also gives
        /// no border.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.LgObjects.Count)
                {
                    return false;
                }

                if (mExternal.LgObjects[objIndex].IUIndex != mExternal.LgObjects[lastIndex].IUIndex)
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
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
        /// External columns are checked with an index relative to the LG side. Columns beyond both
        /// sides are accepted without a check.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation rowValidation;

            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowValidation);
            }
            else if (colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowValidation);
            }
            return true;
        }
        /// <summary>
        /// With HideDisabledRows, a row is visible only when its LG device and its Modbus object
        /// are both enabled.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
                row.Visible = mExternal.IsEnabledDevice(mExternal.LgObjects[objCfgId])&&mInternal.MbsObjects[objCfgId].IsEnabled;
            else
                row.Visible = true;
        }
        /// <summary>
        /// Support mode shows or hides the LG form's advanced options.
        /// </summary>
        internal override void ActiveSupportMode(Control _formExternal, bool show)
        {
            ((frmExternalLG)_formExternal).ShowAdvancedOptions(show);
        }
        public override int[] GetInternalIdxToHide()
        {
            return new int[] { 8 };
        }
        /// <summary>
        /// This project reports no gateway image, model selector, gateway information, supported
        /// licenses or order codes.
        /// </summary>
        public override bool HasGatewayImage { get { return false; } }
        public override bool HasModelSelector { get { return false; } }
        public override bool HasGatewayInformation { get { return false; } }
        public override bool HasSupportedLicenses { get { return false; } }
        public override bool HasSupportedOrderCodes { get { return false; } }
        #endregion
    }

}
