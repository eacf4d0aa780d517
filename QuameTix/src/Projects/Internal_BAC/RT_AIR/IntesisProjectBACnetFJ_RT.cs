/*
 * Builds and maintains a gateway project that exposes FJ air-conditioning units as BACnet server
 * objects. Two parallel lists, mInternal.BacObjects and mExternal.FjObjects, hold one signal per
 * position, so the entry at index i in each list describes the same signal. Unit-management
 * handlers delete and regenerate a fixed block of signals for each unit: 38 indoor signals plus 3
 * or 6 consumption signals, 8 outdoor signals, or 9 general signals. After inserting, they re-sort
 * both lists by ConfigID. Grid handlers split each DataGridViewRow into the internal column range
 * followed by the external range and pass each part to its protocol. Before export, PreXBLActions
 * copies the active pairs into enabled lists, renumbers their external IDs and builds the
 * conversion, alarm and state tables; PostXBLActions then restores ConfigID order.
 */
using ClosedXML.Excel;
using CSharpAnalytics;
using QuameTix.Common;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using SelroTor;
using Microsoft.VisualBasic.PowerPacks;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;

namespace QuameTix.Projects.Internal_BAC.RT_AIR
{
  /// <summary>
  /// Project type for the RT_AIR platform that pairs an InternalBacNet server with an ExternalFj
  /// client and forwards their change notifications to the project-level events declared below.
  /// </summary>
  public class IntesisProjectBACnetFJ_RT : IntesisProject
  {
    private const string ERROR_MAXOBJECTS = "MAXOBJECTS";

    public override AppId ApplicationID => AppId.FJ_AC_BAC;

    //Internal
    public InternalBacNet mInternal { get; set; } = null;

    /// <summary>
    /// FjObjects here runs parallel to mInternal.BacObjects, so code indexes both lists with the
    /// same i, and DeleteObject removes both entries together; any insert or removal done on one
    /// list has to be mirrored on the other.
    /// </summary>
    public ExternalFj mExternal { get; set; } = null;

    /// <summary>
    /// These events are invoked directly, without null checks, so a subscriber has to be attached
    /// before any handler that raises them runs, or the invocation throws a NullReferenceException.
    /// </summary>
    public override event EventHandler UpdateSignalsGridView;
    public override event EventHandler UpdateThisSignalGridView;
    public override event EventHandler UpdateNeedSave;
    public override event EventHandler StopUpdateSignalsGridView;

    /// <summary>
    /// General (gateway-wide) signal indexes 0 to 8. They overlap numerically with the indoor and
    /// outdoor sets below, so helpers such as GetBACNameFromIndex decide which set applies from
    /// whether a unit and an outdoor index are given, not from the number alone.
    /// </summary>
    private const int SIG_BAC_FJ_ALL_C_GATEWAYES = 0;

    private const int SIG_BAC_FJ_ALL_S_GATEWAYES = 1;

    private const int SIG_BAC_FJ_ALL_S_ERROR = 2;

    private const int SIG_BAC_FJ_ALL_S_ERRORCODE = 3;

    private const int SIG_BAC_FJ_ALL_C_ONOFF = 4;

    private const int SIG_BAC_FJ_ALL_C_MODE = 5;

    private const int SIG_BAC_FJ_ALL_C_FANSPEED = 6;

    private const int SIG_BAC_FJ_ALL_C_SETPOINT = 7;

    private const int SIG_BAC_FJ_ALL_S_DISABLE = 8;

    /// <summary>
    /// Indoor unit signal indexes. Values 0 to 37 are created for every enabled indoor unit; 38 to
    /// 46 are the consumption signals, created only when the consumption function is enabled,
    /// either as the three single-value signals or as the six heat and cool signals.
    /// </summary>
    private const int SIG_BAC_FJ_IU_S_EXIST = 0;

    private const int SIG_BAC_FJ_IU_C_ONOFF = 1;

    private const int SIG_BAC_FJ_IU_S_ONOFF = 2;

    private const int SIG_BAC_FJ_IU_C_OPMODE = 3;

    private const int SIG_BAC_FJ_IU_S_OPMODE = 4;

    private const int SIG_BAC_FJ_IU_C_FANSPEED = 5;

    private const int SIG_BAC_FJ_IU_S_FANSPEED = 6;

    private const int SIG_BAC_FJ_IU_C_AIRFLOWVT = 7;

    private const int SIG_BAC_FJ_IU_S_AIRFLOWVT = 8;

    private const int SIG_BAC_FJ_IU_C_AIRFLOWHZ = 9;

    private const int SIG_BAC_FJ_IU_S_AIRFLOWHZ = 10;

    private const int SIG_BAC_FJ_IU_C_SETPOINT = 11;

    private const int SIG_BAC_FJ_IU_S_SETPOINT = 12;

    private const int SIG_BAC_FJ_IU_S_AMBTEMP = 13;

    private const int SIG_BAC_FJ_IU_C_RC_PROHIBIT = 14;

    private const int SIG_BAC_FJ_IU_S_RC_PROHIBIT = 15;

    private const int SIG_BAC_FJ_IU_C_THERMOSTAT_OFF = 16;

    private const int SIG_BAC_FJ_IU_S_THERMOSTAT_OFF = 17;

    private const int SIG_BAC_FJ_IU_C_RESET_FILTER = 18;

    private const int SIG_BAC_FJ_IU_S_FILTERSIGN = 19;

    private const int SIG_BAC_FJ_IU_S_EMERGENCY = 20;

    private const int SIG_BAC_FJ_IU_S_ERROR = 21;

    private const int SIG_BAC_FJ_IU_S_ERRORCODE = 22;

    private const int SIG_BAC_FJ_IU_C_TEMPLIMVALID = 23;

    private const int SIG_BAC_FJ_IU_S_TEMPLIMVALID = 24;

    private const int SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM = 25;

    private const int SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM = 26;

    private const int SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM = 27;

    private const int SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM = 28;

    private const int SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM = 29;

    private const int SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM = 30;

    private const int SIG_BAC_FJ_IU_C_COOLTEMP_HILIM = 31;

    private const int SIG_BAC_FJ_IU_S_COOLTEMP_HILIM = 32;

    private const int SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM = 33;

    private const int SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM = 34;

    private const int SIG_BAC_FJ_IU_C_HEATTEMP_HILIM = 35;

    private const int SIG_BAC_FJ_IU_S_HEATTEMP_HILIM = 36;

    private const int SIG_BAC_FJ_IU_S_MANAGED_MODE = 37;

    private const int SIG_BAC_FJ_IU_CONSUM_YESTERDAY = 38;

    private const int SIG_BAC_FJ_IU_CONSUM_TODAY = 39;

    private const int SIG_BAC_FJ_IU_CONSUM_TOTAL = 40;

    private const int SIG_BAC_FJ_IU_CONSUM_YESTERDAY_HEAT = 41;

    private const int SIG_BAC_FJ_IU_CONSUM_TODAY_HEAT = 42;

    private const int SIG_BAC_FJ_IU_CONSUM_TOTAL_HEAT = 43;

    private const int SIG_BAC_FJ_IU_CONSUM_YESTERDAY_COOL = 44;

    private const int SIG_BAC_FJ_IU_CONSUM_TODAY_COOL = 45;

    private const int SIG_BAC_FJ_IU_CONSUM_TOTAL_COOL = 46;

    /// <summary>
    /// Outdoor unit signal indexes 0 to 7; each enabled outdoor unit receives all eight, in this
    /// order, from CreateOutdoorSignals.
    /// </summary>
    private const int SIG_BAC_FJ_OU_C_CAPACITY_SAVE = 0;

    private const int SIG_BAC_FJ_OU_S_CAPACITY_SAVE = 1;

    private const int SIG_BAC_FJ_OU_C_FORCED_OFF = 2;

    private const int SIG_BAC_FJ_OU_S_FORCED_OFF = 3;

    private const int SIG_BAC_FJ_OU_C_LOW_NOISE_OP = 4;

    private const int SIG_BAC_FJ_OU_S_LOW_NOISE_OP = 5;

    private const int SIG_BAC_FJ_OU_S_ERROR = 6;

    private const int SIG_BAC_FJ_OU_S_ERROR_CODE = 7;

    /// <summary>
    /// Extra external protocol objects are created only inside PreXBLActions, according to the
    /// consumption input mode; before that call they stay null, and CreateExtraXBLNode and
    /// CreateConversionsTable read them.
    /// </summary>
    private ExternalBinaryInputs mExtraBI = null;
    private ExternalMbm mExtraMBM = null;

    public const int MAX_LENGTH_STATETEXT = 24;

    public const int MAX_LENGTH_STRING = 32;

    public const int MAX_LENGTH_PWD = 20;

    /// <summary>
    /// Equals the number of indoor BACnet objects CreateIndoorSignals creates before its
    /// consumption block; GetSignalsToAdd adds 3 or 6 to it so the config ID shift matches the
    /// number of objects actually inserted.
    /// </summary>
    public const int COUNT_IU_SIGNALS = 38;

    public const int COUNT_OU_SIGNALS = 8;

    /// <summary>
    /// Matches the literal 9 used by CreateBroadcastSignals and the nine objects
    /// CreateGeneralSignalsWithParams creates.
    /// </summary>
    public const int COUNT_GENERAL_SIGNALS = 9;

    /// <summary>
    /// Communication object stored by InitializeExternalComms and later handed to
    /// mExternal.LoadFormOptions, so LoadExternalConfigOptions sees null until
    /// InitializeExternalComms has run.
    /// </summary>
    private V6CommObject _mComm = null;

    /// <summary>
    /// Creates fresh protocol objects and a new address store, then subscribes the internal
    /// protocol's grid and save notifications to the local forwarders. Both the internal
    /// UpdateSignalsGridViewInternal and UpdateSignalsGridView events map to the same UpdateSignals
    /// handler.
    /// </summary>
    public IntesisProjectBACnetFJ_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
    {
      AddressesStorer = new StoredHvacAddresses();
      // Internal
      mInternal = new InternalBacNet(initializeForm);
      // Add the events to get the actions from the protocols
      mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
      // Cell-level updates arrive with a CellModificationModel as sender, which UpdateThisSignal
      // casts and forwards.
      mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
      mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
      mInternal.UpdateSignalsGridView += UpdateSignals;

      // External
      mExternal = new ExternalFj(initializeForm);

      // Multioutputs
      OemCodes.Add(0);
    }

    public override bool Serie700Allowed() => true;

    public override PlatformGw Platform => PlatformGw.RT_AIR;

    public override bool WiringDiagramAllowed() => true;

    public override void ParseInternalProtocol(XmlNode node) => mInternal.ParseProtocolXML(node);

    public override void ParseExternalProtocol(XmlNode node) => mExternal.ParseProtocolXML(node);

    public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc) => mInternal.GetXMLProtocol(node, xDoc);

    public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc) => mExternal.GetXMLProtocol(node, xDoc);

    public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
      => mInternal.CreateInternalXBLNode(out internalNode, out messageError);

    public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
      => mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);

    /// <summary>
    /// Chooses the extra node builder by ExternalExtraProtocol. BI goes to the binary-input object;
    /// every other value, including NONE, goes to the Modbus master object. This method therefore
    /// depends on PreXBLActions having set the protocol and created the matching object.
    /// </summary>
    public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
    {
      if (ExternalExtraProtocol == ExternalExtra_Protocol.BI)
      {
        return mExtraBI.CreateExternalXBLNode(out extraNode, out messageError, -1);
      }
      else
      {
        return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError, -1);
      }      
    }

    /// <summary>
    /// Prepares everything the XBL export reads. It chooses and creates the extra consumption
    /// protocol, copies active signal pairs into the enabled lists, builds unit arrays,
    /// conversions, sorted BACnet IDs, alarm and state tables. Any exception is logged and reported
    /// through messageError with a false result, which leaves the enabled lists partly built.
    /// </summary>
    public override bool PreXBLActions(out string messageError)
    {
      messageError = "";
      try
      {
        // The link table is cleared first so entries from a previous export are not mixed with the
        // ones this run creates.
        ProjectLinkTable.ClearTable();

        //Initializes extra external protocol
        ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
        // A meter is enabled only when some assignment refers to its position and lists at least
        // one unit. Example: meters 0 and 1, with one assignment for meter 1 holding two units,
        // leave meter 0 disabled and meter 1 enabled.
        if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
        {
          ExternalExtraProtocol = ExternalExtra_Protocol.BI;
          mExtraBI = new ExternalBinaryInputs();
          mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
          int meterIdx = 0;
          foreach (var meter in mExternal.ConsumptionFunc.Meters)
          {
            if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
            {
              meter.Enabled = true;
            }
            else
            {
              meter.Enabled = false;
            }
            // In binary-input mode every meter, enabled or not, is copied into
            // EnabledEnergyMeterList, so list positions keep matching meter indexes.
            mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(meter));
            meterIdx++;
          }
        }
        else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MBSERIAL_CLIENT)
        {
          ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
          // In Modbus serial client mode only the Enabled flags on the meters are updated here;
          // the Modbus master structure itself is filled later by InitializeExtraMBMStructure.
          mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false);
          mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
          int meterIdx = 0;
          foreach (var meter in mExternal.ConsumptionFunc.Meters)
          {
            if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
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

        // Clear internal and external protocols enabled objects
        mInternal.EnabledBacObjects = new List<BACNetSrvObject>();

        // Clear fault signals protocols enabled objects
        mInternal.ErrorSignals = new List<BACNetSrvObject>();

        // Clear external protocol enabled regs
        mExternal.EnabledIndoorUnits = new List<FjAirUnit>();
        mExternal.EnabledOutdoorUnits = new List<FjAirUnit>();
        mExternal.EnabledFJObjects = new List<FJObject>();

        // For all internal and external objects
        for (int i = 0; i < mInternal.BacObjects.Count; i++)
        {
          // Because BacObjects and FjObjects are parallel, the same i selects both halves of an
          // active signal; inactive pairs are skipped on both sides together.
          if (mInternal.BacObjects[i].Active == true)
          {
            // ExternalID first holds the object's position in EnabledBacObjects, which is the same
            // position its FJ copy gets in EnabledFJObjects; the correction loop further down
            // relies on this to find the pair after sorting.
            var enabledBacObj = new BACNetSrvObject(mInternal.BacObjects[i]);
            //Assign the external ID
            enabledBacObj.ExternalID = (short)mInternal.EnabledBacObjects.Count;

            // A signal whose unit is outdoor gets that unit's Index as the outdoor index, which
            // GetBACNameFromIndex uses to choose the OU naming; indoor and general signals keep
            // -1.
            var selectedUnit = mExternal.AirUnits.Find(x => x.Index == mExternal.FjObjects[i].AirUnitID);
            int outdoorIndex = -1;
            if (selectedUnit != null && !selectedUnit.IsIndoor)
            {
              outdoorIndex = selectedUnit.Index;
            }

            // With automatic naming the exported name is regenerated from the unit and signal
            // index, overriding whatever name is stored on the object.
            if (mInternal.AutoBacName)
            {
              enabledBacObj.Name = GetBACNameFromIndex(selectedUnit, mExternal.FjObjects[i].SignalSpecIndex, outdoorIndex);
            }

            // Internal protocol
            mInternal.EnabledBacObjects.Add(enabledBacObj);

            // External protocol
            var enabledFJObj = new FJObject(mExternal.FjObjects[i])
            {
              ExternalID = (short)mExternal.EnabledFJObjects.Count
            };
            mExternal.EnabledFJObjects.Add(enabledFJObj);
          }
        }

        // Mounts Units based on signals
        mExternal.MountUnitsArray();

        //Prepare extra external structure and configuration
        if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
        {
          // The extra structures are initialised only after the enabled FJ objects and unit arrays
          // exist, since they are built from that state.
          mExternal.InitializeExtraBIStructure(ref mExtraBI);
        }
        else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MBSERIAL_CLIENT)
        {
          mExternal.InitializeExtraMBMStructure(ref mExtraMBM, 1);
        }

        // Create Conversions
        CreateConversionsTable();

        // Sort Bac Objects
        mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

        // Create Aux structure for Ids
        mInternal.FillBacOnbjectAuxTable();
        // After the sort by ObjectID the BACnet order no longer matches the FJ order, so each FJ
        // object gets as ExternalID the row of the BACnet ID table that points back to it; rows
        // with -1 have no FJ partner.
        for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
        {
          var externalID = mInternal.BacObjectIdTable[i].ExternalID;
          if (externalID != -1)
          {
            mExternal.EnabledFJObjects[externalID].ExternalID = (short)i;
          }
        }
        // Correct external id
        for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
        {
          // Each BACnet copy still carries its pre-sort position as ExternalID, which indexes its
          // FJ partner in EnabledFJObjects; that value is then replaced with the ID built from the
          // partner, whose own ExternalID was renumbered in the previous loop. Swapping the two
          // loops would build IDs from stale values.
          var bacObj = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
          var fjObj = mExternal.EnabledFJObjects[bacObj.ExternalID];
          bacObj.ExternalID = IntesisFj.ConstructFJExternalID(fjObj, false);
          mInternal.EnabledBacObjects[i] = bacObj;
        }

        // Restart protocol idUpdate
        mInternal.ProcIdGenerator = 0;

        // Create fault tables for BACnet Protocol
        mInternal.CreateAlarmFaultTables();
        // The conversions table is built again here, after the fault tables, from the same filters
        // and operations.
        CreateConversionsTable();

        //Create state and active texts for BACnet Protocol
        mInternal.CreateStatesTable();
      }
      catch (Exception err)
      {
        //Log
        SessionLog.WriteError(err);

        //Set error
        messageError = Properties.Resources.error_preXBLActions;

        // Failure keeps the logged exception out of the caller's view; only the localized message
        // from resources is returned.
        return false;
      }
      return true;
    }

    /// <summary>
    /// Recreates ActiveConversions as a new list and lets each protocol append its own entries, the
    /// Modbus master only when it is the extra protocol. Exceptions are logged and swallowed, so
    /// callers cannot tell whether the table is complete.
    /// </summary>
    private void CreateConversionsTable()
    {
      try
      {
        ActiveConversions = new List<Conversion>();
        // ActiveMappings gets the same list reference as mRemappings, so later changes to
        // mRemappings are visible through it.
        ActiveMappings = mRemappings;

        // Internal conversions
        mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);

        // External conversions
        mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);

        //Create extra conversions table
        if (ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
        {
          mExtraMBM.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
        }
      }
      catch (Exception err)
      {
        SessionLog.WriteError(err);
      }
    }

    /// <summary>
    /// PreXBLActions works on copies, but the original objects are put back in ConfigID order here,
    /// which keeps list positions equal to config IDs for the grid and for DeleteObject.
    /// </summary>
    public override bool PostXBLActions(out string messageError)
    {
      messageError = "";
      try
      {
        // Reorder configured objects list
        mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
        return true;
      }
      catch (Exception err)
      {
        //Log
        SessionLog.WriteError(err);

        //Set error
        messageError = Properties.Resources.error_postXBLActions;
        return false;
      }
    }

    /// <summary>
    /// The &amp;&amp; short-circuits, so the external check runs only when the internal one passes,
    /// and messageError holds the text from whichever check ran last.
    /// </summary>
    public override bool CheckProjectAfterXblActions(out string messageError)
    {
      return mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError);
    }

    /// <summary>
    /// Reads positions 2 and 3 of the XBL element list as the BACnet and FJ nodes; a shorter list
    /// or another node type throws, which is logged and returned as false.
    /// </summary>
    public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
    {
      try
      {
        // UPDATE NODES INFO
        mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
        mExternal.UpdateFJParametersFromXBL((XblNode)xblInfo[3]);
      }
      catch (Exception err)
      {
        //Log
        SessionLog.WriteError(err);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Maps the license value to unit limits. For example, "1" gives 16 indoor units, "2" gives 64,
    /// and "4" or any other number gives 4; a non-numeric string gives 64. The outdoor limit is 12
    /// in every case.
    /// </summary>
    public override void UpdateProjectLicense(string appLicense)
    {
      if (uint.TryParse(appLicense, out uint parsedValue))
      {
        switch (parsedValue)
        {
          case 1:
            mExternal.MaxIndoorUnits = 16;
            mExternal.MaxOutdoorUnits = 12;
            break;
          case 2:
            mExternal.MaxIndoorUnits = 64;
            mExternal.MaxOutdoorUnits = 12;
            break;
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

      // The object limit for both protocols is set independently of the license value.
      mInternal.MaxObjects = 10000;
      mExternal.MaxObjects = 10000;
    }

    public override int GetMaxLicense() => 2;

    /// <summary>
    /// Counts configured objects whose Active flag is set, across all unit and general signals.
    /// </summary>
    public override int GetActiveSignals()
    {
      int count = 0;
      foreach (var sig in mInternal.BacObjects)
      {
        if (sig.Active)
        {
          count++;
        }
      }

      return count;
    }

    public override int GetMaxSignals() => mInternal.MaxObjects;

    /// <summary>
    /// Returns the display text matching UpdateProjectLicense's limits for numeric values; any text
    /// that does not parse as an int yields "-".
    /// </summary>
    internal static string GetLicenseComment(string appLicense)
    {
      if (int.TryParse(appLicense, out int parsedValue))
      {
        switch (parsedValue)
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
    /// Numeric values 1, 2 and 4 map to names; any other value, numeric or not, is returned
    /// unchanged.
    /// </summary>
    internal static string GetLicenseString(string appLicense)
    {
      if (int.TryParse(appLicense, out int parsedValue))
      {
        switch (parsedValue)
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
    /// Validates an edited grid row in two passes, first the internal columns and then the external
    /// ones, each on a cloned scratch row, and copies the results back into oldDataRow. A failing
    /// pass returns null with isCorrect false. Only the internal values are written back when the
    /// external pass fails.
    /// </summary>
    public override DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
    {
      //Preparing working row
      DataGridViewRow resultRow;
      resultRow = oldDataRow;

      //Check values
      DataGridViewRow tempRow = new DataGridViewRow();
      // Cells are cloned so the protocol check can change values and read-only flags without
      // touching the live row until the check succeeds; read-only is cleared first so the check
      // sees editable cells.
      for (int j = 0; j < mInternal.GetInternalCols().Count; j++)
      {
        oldDataRow.Cells[j].ReadOnly = false;
        var aux = (DataGridViewCell)oldDataRow.Cells[j].Clone();
        aux.Value = oldDataRow.Cells[j].Value;
        tempRow.Cells.Add(aux);
        aux.ReadOnly = false;
      }

      // The returned row replaces tempRow, so the values copied back are those the internal check
      // produced, which may differ from the input.
      tempRow = mInternal.CheckThisRow(tempRow, indexChanged, ref isCorrect);
      if (!isCorrect)
      {
        return null;
      }

      //Fill working row
      for (int j = 0; j < mInternal.GetInternalCols().Count; j++)
      {
        resultRow.Cells[j].Value = tempRow.Cells[j].Value;
        resultRow.Cells[j].ReadOnly = tempRow.Cells[j].ReadOnly;
      }

      //Check values
      tempRow = new DataGridViewRow();
      // External columns start right after the internal ones. Example: with 10 internal and 6
      // external columns, cells 10 to 15 are copied into positions 0 to 5 of the scratch row.
      for (int j = mInternal.GetInternalCols().Count; j < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; j++)
      {
        oldDataRow.Cells[j].ReadOnly = false;
        var aux = (DataGridViewCell)oldDataRow.Cells[j].Clone();
        aux.Value = oldDataRow.Cells[j].Value;
        tempRow.Cells.Add(aux);
        aux.ReadOnly = false;
      }

      // The changed column is shifted into the external range, so with 10 internal columns an edit
      // in grid column 12 is reported as external column 2. For an internal edit the value becomes
      // negative.
      tempRow = mExternal.CheckThisRow(tempRow, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);
      if (!isCorrect)
      {
        return null;
      }

      //Fill working row
      for (int j = mInternal.GetInternalCols().Count; j < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; j++)
      {
        resultRow.Cells[j].Value = tempRow.Cells[j - mInternal.GetInternalCols().Count].Value;
        resultRow.Cells[j].ReadOnly = tempRow.Cells[j - mInternal.GetInternalCols().Count].ReadOnly;
      }

      // The final read-only rules are applied last so they override whatever flags the protocol
      // checks set.
      return CheckThisRowSpecific(resultRow, indexChanged);
    }

    /// <summary>
    /// Forwards protocol refresh requests to the project event with an empty string as sender.
    /// </summary>
    private void UpdateSignals(object sender, EventArgs e) => UpdateSignalsGridView(string.Empty, e);

    /// <summary>
    /// The sender carries the changed cell and is passed on as the event sender.
    /// </summary>
    private void UpdateThisSignal(object sender, EventArgs e)
    {
      CellModificationModel args = (CellModificationModel)sender;
      UpdateThisSignalGridView(args, e);
    }

    private void UpdateNeedSaveProtocol(object sender, EventArgs e) => UpdateNeedSave(string.Empty, e);

    /// <summary>
    /// Sets the read-only flags that depend on project settings rather than on cell values. The
    /// rowIndex parameter is not read.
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
      // Instance numbers are editable only in modes other than FIXED, where
      // GetBACInstanceFromFJUnit computes them.
      if (mInternal.InstanceMode == BacInstanceMode.FIXED)
      {
        dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = true;
      }
      else
      {
        dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = false;
      }

      // External column constants are relative to the external block, so mInternal.ColumnsCount is
      // added to reach the grid column.
      dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
      dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITDESC].ReadOnly = true;
      dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_REFRIG].ReadOnly = true;
      dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITID].ReadOnly = true;
      dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNITTYPE].ReadOnly = true;
      return dataGridViewRow;
    }

    /// <summary>
    /// Builds one grid row per configured object, internal cells first and external cells after, in
    /// BacObjects order. Any exception aborts the whole population, logs it, and returns null rows
    /// with false.
    /// </summary>
    public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
    {
      var tempRows = new List<DataGridViewRow>();
      try
      {
        // Create all rows
        for (int i = 0; i < mInternal.BacObjects.Count; i++)
        {
          var row = new DataGridViewRow();
          //Find if its indoor signal -> add unit index
          var selectedUnit = mExternal.AirUnits.Find(x => x.Index == mExternal.FjObjects[i].AirUnitID);
          int outdoorIndex = -1;
          if (selectedUnit != null && !selectedUnit.IsIndoor)
          {
            outdoorIndex = selectedUnit.Index;
          }

          // In manual naming mode an empty string is passed as the name.
          if (mInternal.AutoBacName)
          {
            mInternal.PopulateRow(ref row, i, default, false, true, GetBACNameFromIndex(selectedUnit, mExternal.FjObjects[i].SignalSpecIndex, outdoorIndex));
          }
          else
          {
            mInternal.PopulateRow(ref row, i, default, false, true, string.Empty);
          }
          mExternal.PopulateRow(ref row, i);

          // Rows for disabled devices use the disabled fore colour from GetRowForeColor; the back
          // colour comes from the base class.
          var rowColor = GetRowBackColor(i);
          var rowForeColor = GetRowForeColor(i);
          foreach (DataGridViewCell cell in row.Cells)
          {
            cell.Style.BackColor = rowColor;
            cell.Style.ForeColor = rowForeColor;
          }
          tempRows.Add(row);

          // Apply hiding rows if requested
          ApplyRowVisualization(row, i);

          // Read-only rules run after the row is added and visibility is set; the row index
          // argument is not used by CheckThisRowSpecific.
          CheckThisRowSpecific(row, -1, tempRows.Count - 1);
        }
      }
      catch (Exception ex)
      {
        // The user message combines the resource text with the exception message, and the same
        // text is logged.
        errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
        SessionLog.WriteError(errorMessage, ex);
        rows = null;
        return false;
      }
      rows = tempRows;
      errorMessage = "";
      return true;
    }

    /// <summary>
    /// Appends a hidden text cell holding the conversion description and a button cell that opens
    /// the conversion dialog for this object pair. The button label is the enabled text when any
    /// filter, operation or map index is set, and "-" otherwise.
    /// </summary>
    private void PopulateExtraParameters(ref DataGridViewRow row, int i)
    {
      // Conversion cell
      DataGridViewTextBoxCell conversionTextBoxCell = new DataGridViewTextBoxCell
      {
        Value = ""
      };

      // Button cell
      DataGridViewTextButtonCell conversionCell = new DataGridViewTextButtonCell
      {
        ButtonClickHandler = new EventHandler<TextButton.TextButtonEventArgs>((object o, TextButton.TextButtonEventArgs e) =>
        {
          //Retrieve cell
          Control control = (Control)o;
          // The button control sits two parents below the DataGridView, and the first selected
          // cell is taken as the clicked one.
          DataGridViewCell clickedCell = ((DataGridView)control.Parent.Parent).SelectedCells[0];

          //Get conversion column cell
          i = Convert.ToInt32(clickedCell.OwningRow.Cells[0].Value) - 1;
          // The description cell sits immediately to the left of the button cell; i is recomputed
          // from the first cell, which holds the 1-based config ID, so the handler follows the
          // row's current object even after rows move.
          DataGridViewCell conversionsCell = ((DataGridView)control.Parent.Parent).Rows[clickedCell.RowIndex].Cells[clickedCell.ColumnIndex - 1];

          //Open conversions dialog
          var internalObject = new ConversionObject(mInternal.BacObjects[i]);
          var externalObject = new ConversionObject(mExternal.FjObjects[i]);
          // Multistate status decides whether the map table choice is offered; the dialog works on
          // ConversionObject copies, so nothing changes unless the user saves.
          using (var frmConversions = new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.BACNET, External_Protocol.FUJITSU, mInternal.MapTables, mInternal.BacObjects[i].MapIndex, JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
          {
            frmConversions.StartPosition = FormStartPosition.CenterParent;

            //Event resolution
            frmConversions.ShowDialog();
            // On save, both halves of the pair are replaced with new objects carrying the chosen
            // conversions and map index.
            if (frmConversions.SaveResults)
            {
              //Save conversions to objects
              mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i], frmConversions.InternalObject, frmConversions.MAPIndex);
              mExternal.FjObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.FjObjects[i], frmConversions.ExternalObject);

              //Modify list cell
              // Update cell text and tooltip
              if (frmConversions.InternalObject.FilterIDs.Count != 0 || frmConversions.InternalObject.OperationIDs.Count != 0 ||
                  frmConversions.ExternalObject.FilterIDs.Count != 0 || frmConversions.ExternalObject.OperationIDs.Count != 0
                  || (frmConversions.MAPIndex != -1 && frmConversions.MAPIndex != 255 && JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
              {
                // A map index of -1 or 255 counts as no mapping, and a mapping counts only for
                // multistate objects; in any other case with no filters or operations the
                // description is cleared and the label reset to "-".
                conversionsCell.Value = JalvirixConversion.CreateStringFromConversions(frmConversions.InternalObject.FilterIDs,
                  frmConversions.InternalObject.OperationIDs, frmConversions.ExternalObject.FilterIDs, frmConversions.ExternalObject.OperationIDs, frmConversions.MAPIndex);
                e.Text = Properties.Resources.text_enabled;
              }
              else
              {
                conversionsCell.Value = "";
                e.Text = "-";
              }

              // Update project not saved indicator
              UpdateNeedSave(string.Empty, e);
            }
          }
          //Set as handled
          e.Handled = true;
        })
      };

      // If there is any conv
      if (mInternal.BacObjects[i].FilterIDs.Count != 0 || mInternal.BacObjects[i].OperationIDs.Count != 0 ||
        mExternal.FjObjects[i].FilterIDs.Count != 0 || mExternal.FjObjects[i].OperationIDs.Count != 0
        || (mInternal.BacObjects[i].MapIndex != -1))
      {
        // When the row is built, any map index other than -1 is enough to show the description.
        conversionTextBoxCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs,
          mExternal.FjObjects[i].FilterIDs, mExternal.FjObjects[i].OperationIDs, mInternal.BacObjects[i].MapIndex);
        conversionCell.Value = Properties.Resources.text_enabled;
      }
      else
      {
        conversionCell.Value = "-";
      }

      row.Cells.Add(conversionTextBoxCell);
      row.Cells.Add(conversionCell);

      // Virtual objects cannot open the conversion dialog.
      if (mInternal.BacObjects[i].IsVirtual)
      {
        conversionCell.ReadOnly = true;
      }
    }

    /// <summary>
    /// Writes an edited grid row back to both protocol objects. The first cell holds the 1-based
    /// config ID, so row 1 saves object 0. The row is then recorded in the address store.
    /// </summary>
    public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
    {
      //Save in the base
      DataGridViewRow tempRow = new DataGridViewRow();
      int cfgID = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
      for (int j = 0; j < mInternal.GetInternalCols().Count; j++)
      {
        var aux = (DataGridViewCell)oldDataRow.Cells[j].Clone();
        aux.Value = oldDataRow.Cells[j].Value;
        tempRow.Cells.Add(aux);
      }

      // Save the row in the config array
      mInternal.SaveThisRow(tempRow, cfgID);

      tempRow = new DataGridViewRow();
      for (int j = mInternal.GetInternalCols().Count; j < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; j++)
      {
        var aux = (DataGridViewCell)oldDataRow.Cells[j].Clone();
        aux.Value = oldDataRow.Cells[j].Value;
        tempRow.Cells.Add(aux);
      }

      // The external range is copied to positions starting at 0, matching the external protocol's
      // own column numbering.
      mExternal.SaveThisRow(tempRow, cfgID);
      StoreUserAddress(cfgID);
    }

    // Store the current address for this signal in the intermediate table so the no obsolete data get lost
    private void StoreUserAddress(int idxConfig)
    {
      // create storing table object
      HvacCharacter charToStore = new HvacCharacter
      {
        Signal = mExternal.FjObjects[idxConfig].SignalSpecIndex,
        HvacUnitIndex = mExternal.FjObjects[idxConfig].IsIndoorSignal ? mExternal.FjObjects[idxConfig].AirUnitID : -1,
        OuIndex = !mExternal.FjObjects[idxConfig].IsIndoorSignal ? mExternal.FjObjects[idxConfig].AirUnitID : -1,
        PortIndex = -1
      };
      // Indoor signals are keyed by unit ID and outdoor or general ones by OU index, with the
      // other index -1. The instance is stored as text with the active flag, and as custom only
      // when the instance mode is CUSTOM.
      AddressesStorer.AddItem(charToStore, mInternal.BacObjects[idxConfig].BacInstance.ToString(), mInternal.BacObjects[idxConfig].Active, mInternal.InstanceMode == BacInstanceMode.CUSTOM);
    }

    /// <summary>
    /// Removes both halves of a signal at the same list position, then lets each protocol renumber
    /// its config IDs. Callers pass a ConfigID as the index, which assumes config IDs equal list
    /// positions.
    /// </summary>
    public override void DeleteObject(int index)
    {
      mInternal.BacObjects.RemoveAt(index);
      mExternal.FjObjects.RemoveAt(index);

      mInternal.ReorderIdxConfigs();
      mExternal.ReorderIdxConfigs();
    }

    /// <summary>
    /// Rows are never removable by the user; signals appear and disappear only through unit
    /// changes.
    /// </summary>
    public override bool IsRemovableRow(int index)
    {
      return false;
    }

    /// <summary>
    /// Any signal not bound to an indoor unit, including outdoor and general signals, is treated as
    /// virtual.
    /// </summary>
    public override bool IsVirtualRow(int index)
    {
      if (!mExternal.FjObjects[index].IsIndoorSignal)
      {
        return true;
      }

      return false;
    }

    public override bool IsGeneralRow(int index)
    {
      if (mInternal.BacObjects[index].IsGeneral)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Looks up the device by the FJ object at the same position, so rows for disabled units are
    /// greyed out.
    /// </summary>
    public override Color GetRowForeColor(int objectIndex)
    {
      if (mExternal.IsEnabledDevice(mExternal.FjObjects[objectIndex]))
      {
        return Color.Black;
      }
      else
        return JalvirixColors.FORE_CELL_DISABLED;

    }

    /// <summary>
    /// Runs the checks in a fixed order and stops at the first failure: minimum enabled objects,
    /// BACnet parameters, FJ parameters, license, then per-object checks. The ErrorCheckProject
    /// value tells the caller which stage failed.
    /// </summary>
    public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
    {
      errorMessage = "";
      showWarning = false;
      warningMessage = "";

      // Check if objects are OK
      if (!mInternal.CheckMinimumObjectEnabled())
      {
        //Set error
        error = ErrorCheckProject.NO_SIGNALS;
        return false;
      }

      // DHCP mode is passed through because it affects which BACnet network parameters are
      // required.
      if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
      {
        error = ErrorCheckProject.INTERNAL;
        return false;
      }
      // The message from CheckFJParams is replaced by the fixed maximum-units text, so any other
      // reason it gives is not shown.
      if (!mExternal.CheckFJParams(out errorMessage))
      {
        error = ErrorCheckProject.GENERAL;
        errorMessage = Protocols.FJ.Resources.error_maxNumUnits;
        return false;
      }
      // CheckLicense rebuilds and clears the enabled lists, so it must not run while PreXBLActions
      // results are still needed.
      if (!CheckLicense(out errorMessage))
      {
        error = ErrorCheckProject.LICENSE;
        return false;
      }

      // Success depends on firstError still being -1 after CheckObjects, which only writes it when
      // a problem is found; the value it has on entry therefore decides the outcome when all
      // checks pass.
      errorMessage = CheckObjects(ref firstError);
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
    /// Both protocols re-resolve their stored filter and operation references against the current
    /// project lists.
    /// </summary>
    public override void UpdateConversionIndexes()
    {
      mInternal.UpdateConversionIndexes(mFilters, mOperations);
      mExternal.UpdateConversionIndexes(mFilters, mOperations);
    }

    /// <summary>
    /// Wires every BACnet form event to the handlers below and prepares the form to be embedded in
    /// a host control rather than shown as a window.
    /// </summary>
    public override Form LoadInternalForm()
    {
      frmInternalBacnet frmInternal = (frmInternalBacnet)GetInternalForm();

      // Set events
      frmInternal.UpdateInfo += UpdateInfoInternal;
      frmInternal.ManageBinaryValues += ManageBinaryValues;
      frmInternal.ManageMultistateValues += ManageMultistateValues;
      frmInternal.ManageNotificationClass += ManageNotificationClass;
      frmInternal.ManageCalendars += ManageCalendars;
      frmInternal.ManageSchedulers += ManageSchedulers;
      frmInternal.ManageTrendLogs += ManageTrendLogs;
      frmInternal.ManageBacDescription += ManageBacDescription;
      frmInternal.ShowObjectsInfo += ShowObjectsInfo;
      frmInternal.InstanceModeChanged += InstanceModeChanged;
      // TopLevel must be false before a form can be docked inside another control.
      frmInternal.TopLevel = false;
      frmInternal.AutoScroll = true;
      frmInternal.Dock = DockStyle.Fill;

      // Stop load Bacnet State management
      frmInternal.EnabledStateManager = false;
      // Instance mode selection is enabled, while the state manager and the BACnet description
      // editor are turned off for this project type.
      frmInternal.SetInstanceModeEnabled(true);
      frmInternal.SetBacNetDescription(false);
      return frmInternal;
    }

    /// <summary>
    /// Wires the FJ form's unit and consumption events to the handlers in the External FJ region
    /// and prepares it for embedding.
    /// </summary>
    public override Form LoadExternalForm()
    {
      frmExternalFj frmExternal = (frmExternalFj)GetExternalForm();

      //Set events
      frmExternal.UpdateInfo += UpdateInfoExternal;
      frmExternal.ModifyUnit += ModifyUnit;
      frmExternal.AddRemoveUnit += AddRemoveUnit;
      frmExternal.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
      frmExternal.InitializeUnits += InitializeUnits;
      frmExternal.RecreateSignals += RecreateSignalsFromLegacy;
      frmExternal.StopUpdate += StopUpdate;
      // Consumption settings are enabled on the form before the UpdateConsumptionFunction handler
      // is attached.
      frmExternal.SetConsumptionEnabled(true);
      frmExternal.UpdateConsumptionFunction += UpdateConsumptionFunction;
      frmExternal.TopLevel = false;
      frmExternal.AutoScroll = true;
      frmExternal.Dock = DockStyle.Fill;

      return frmExternal;
    }

    /// <summary>
    /// Validates the active objects and returns "0" when everything passes; otherwise it returns a
    /// message and sets firstError to the ConfigID of an offending object.
    /// </summary>
    private string CheckObjects(ref int firstError)
    {
      // Check duplicated BAC Names
      var activeObjects = mInternal.BacObjects.Where(x => x.Active).ToList();
      // Grouping by name and skipping the first of each group leaves only the repeats. For
      // example, names A, B, A, A yield the second and third A.
      var dupNames = activeObjects.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
      if (dupNames.Any())
      {
        if (mInternal.AutoBacName)
        {
          // Check prefixes
          var dupPrefixes = activeObjects.GroupBy(s => new { s.Name, s.Prefix }).SelectMany(grp => grp.Skip(1));
          // With automatic names, a repeated name is an error only when the prefix also repeats,
          // because generated names are told apart by their prefix.
          if (dupPrefixes.Any())
          {
            firstError = dupPrefixes.ElementAt(0).ConfigID;
            return Resources.warning_duplicatedBacName;
          }
        }
        else
        {
          // Check all names
          firstError = dupNames.ElementAt(0).ConfigID;
          return Resources.warning_duplicatedBacName;
        }
      }

      // Check duplicated IDs
      var duplicatedIds = activeObjects.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
      // Skip(1).Take(1) yields only the second object of each repeated ObjectID group, which is
      // enough to report the first clash.
      if (duplicatedIds.Any())
      {
        firstError = duplicatedIds.ElementAt(0).ConfigID;
        return Resources.warning_duplicatedObjectId;
      }

      // Check other parameters
      for (int i = 0; i < activeObjects.Count; i++)
      {
        //Check internal params
        var checkInternal = mInternal.CheckProjectObjects(activeObjects[i], ref firstError);
        // Internal checks use "0" as the success value, and the first non-"0" result stops the
        // loop.
        if (checkInternal != "0")
        {
          return checkInternal;
        }
      }

      return "0";
    }

    /// <summary>
    /// Builds temporary enabled lists containing only active pairs so both protocols can count what
    /// would be exported, then clears them on success. It returns the first failing protocol's
    /// message.
    /// </summary>
    public bool CheckLicense(out string errorMessage)
    {
      //Order Enabled Objects
      mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
      mExternal.EnabledFJObjects = new List<FJObject>();
      for (int i = 0; i < mInternal.BacObjects.Count; i++)
      {
        if (mInternal.BacObjects[i].Active == true)
        {
          //Assign the external ID
          var enabledBacObj = new BACNetSrvObject(mInternal.BacObjects[i])
          {
            ExternalID = (short)mInternal.EnabledBacObjects.Count
          };
          mInternal.EnabledBacObjects.Add(enabledBacObj);
          mExternal.EnabledFJObjects.Add(mExternal.FjObjects[i]);
        }
      }

      //Check internal and external license
      if (!mInternal.CheckLicense(out errorMessage))
      {
        return false;
      }

      if (!mExternal.CheckLicense(out errorMessage))
      {
        return false;
      }

      //Clean temporal objects list
      mInternal.EnabledBacObjects.Clear();
      // Clearing afterwards leaves the enabled lists empty, so PreXBLActions has to rebuild them
      // before an export.
      mExternal.EnabledFJObjects.Clear();
      errorMessage = "";
      return true;
    }

    /// <summary>
    /// Parses one live-value line, dispatching on its first character. Any exception is logged and
    /// reported by setting id and value to -1.
    /// </summary>
    public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
    {
      try
      {
        //Checks and manages end of line
        if (line.EndsWith("\n") || line.EndsWith("\r"))
        {
          // Up to two trailing newline characters are removed, so a line ending in "\r\n" loses
          // both.
          line = line.Substring(0, line.Length - 1);
        }
        if (line.EndsWith("\n") || line.EndsWith("\r"))
        {
          line = line.Substring(0, line.Length - 1);
        }

        //If the protocol is 0 it will be the internal and for any other it will be the FJ external
        if (line.StartsWith("0"))
        {
          // A line starting with "0" belongs to the BACnet side; every other line goes to the FJ
          // parser.
          mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
        }
        else
        {
          mExternal.PraseExternalChangeOfValue(line, ref value, ref id, false);
        }
      }
      catch (Exception err)
      {
        // Callers can detect a failed parse by the id of -1.
        SessionLog.WriteError("ParseChangeOfValue " + line + ": ", err);
        id = -1;
        value = -1;
      }
    }

    /// <summary>
    /// Column 2 is the internal value column, and any other column builds an FJ write line. Errors
    /// are logged and produce an empty string.
    /// </summary>
    public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
    {
      var result = "";
      try
      {
        if (columnIndex == 2)
        {
          result = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
        }
        else
        {
          result = mExternal.CreateExternalUpdateValueLine(value, cfgId, false);
        }
      }
      catch (Exception err)
      {
        SessionLog.WriteError(err);
        result = "";
      }

      return result;
    }

    /// <summary>
    /// Uses the same column rule as CreateUpdateValueLine; on error it logs and returns an empty
    /// string instead of throwing.
    /// </summary>
    public override string CreateAskValueLine(int columnIndex, int objConfigID)
    {
      string result;
      try
      {
        if (columnIndex == 2)
        {
          result = mInternal.CreateInternalAskValueLine(objConfigID);
        }
        else
        {
          result = mExternal.CreateExternalAskValueLine(objConfigID);
        }

        return result;
      }
      catch (Exception err)
      {
        SessionLog.WriteError("Unable to CreateAskValueLine: " + err.Message);
        return "";
      }
    }

    /// <summary>
    /// Returns the internal query first and the external one second; if either throws, both entries
    /// come back empty.
    /// </summary>
    public override string[] CreateAskValueLines(int objConfigID)
    {
      try
      {
        return new string[]{ mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
      }
      catch (Exception err)
      {
        var result = new string[] { "", "" };
        SessionLog.WriteError("Unable to CreateAskValueLine: " + err.Message);
        return result;
      }
    }

    #region BacNet specific events
    ////--------------- BACNET SPECIFIC EVENTS AND FUNCTIONS -------------////

    private void UpdateInfoInternal(object sender, EventArgs e)
    {
      // The internal protocol decides whether the change needs a save mark, a grid refresh, or
      // both.
      bool needUpdateSave = false, needUpdateSignal = false;
      mInternal.UpdateInfoInternal(sender, e, ref needUpdateSave, ref needUpdateSignal);

      if (needUpdateSave)
      {
        UpdateNeedSave(sender, e);
      }

      if (needUpdateSignal)
      {
        UpdateSignalsGridView(string.Empty, e);
      }
    }

    /// <summary>
    /// These handlers only forward the form's request to the matching editor on the internal
    /// protocol.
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

    /// <summary>
    /// Opens a modal object summary for the internal protocol, centred on the parent, and disposes
    /// it on close.
    /// </summary>
    private void ShowObjectsInfo(object sender, EventArgs e)
    {
      using (frmObjectsInfo frmObjectsInfo = new frmObjectsInfo(mInternal))
      {
        frmObjectsInfo.StartPosition = FormStartPosition.CenterParent;
        frmObjectsInfo.ShowDialog();
      }
    }

    /// <summary>
    /// The form passes the new mode as the sender object. The new mode is stored before instances
    /// are recalculated, because GetBACInstanceFromFJUnit reads it.
    /// </summary>
    private void InstanceModeChanged(object sender, EventArgs e)
    {
      mInternal.InstanceMode = (BacInstanceMode)sender;
      UpdateSignalsWithReadMode();
      UpdateNeedSave(sender, e);
    }

    /// <summary>
    /// Switching to FIXED discards stored custom addresses and recomputes every instance; switching
    /// to CUSTOM keeps current values. Both end with a full grid refresh.
    /// </summary>
    private void UpdateSignalsWithReadMode()
    {
      switch (mInternal.InstanceMode)
      {
        case BacInstanceMode.FIXED:
          // A fresh store is created before ChangeObjectAddresses so GetBACInstanceFromFJUnit
          // cannot return an earlier custom value.
          AddressesStorer = new StoredHvacAddresses();
          ChangeObjectAddresses();
          break;
        case BacInstanceMode.CUSTOM:
          break;
      }
      UpdateSignals(null, new EventArgs());
    }

    /// <summary>
    /// Recomputes each object's BACnet instance from its unit and signal index and pushes the new
    /// value into the grid cell one object at a time.
    /// </summary>
    private void ChangeObjectAddresses()
    {
      for (int i = 0; i < mInternal.BacObjects.Count; i++)
      {
        BACNetSrvObject temp = new BACNetSrvObject(mInternal.BacObjects[i]);
        FjAirUnit auxUnit = null;
        int outdoorIndex = -1;
        // Signals without a matching unit, such as general ones, keep auxUnit null and therefore
        // get the general instance numbers.
        if (mExternal.AirUnits.Exists(x => x.Index == mExternal.FjObjects[i].AirUnitID))
        {
          auxUnit = mExternal.AirUnits.Find(x => x.Index == mExternal.FjObjects[i].AirUnitID);
        }
        if (auxUnit != null && !auxUnit.IsIndoor)
        {
          outdoorIndex = auxUnit.Index;
        }
        temp.BacInstance = GetBACInstanceFromFJUnit(auxUnit, mExternal.FjObjects[i].SignalSpecIndex, outdoorIndex);
        mInternal.BacObjects[i] = temp;
        // The grid row is addressed by the object's ConfigID, relying on config IDs matching row
        // positions.
        UpdateThisSignalGridView(new CellModificationModel()
        {
          ColIndex = mInternal.COL_BACID,
          NewValue = temp.BacInstance.ToString(),
          ObjIndex = -1,
          RowIndex = temp.ConfigID
        }, new EventArgs());
      }
    }
    ////------------------------------------------------------------------////
    #endregion

    #region External FJ specific events
    //--------------- EXTERNAL SPECIFIC EVENTS AND FUNCTIONS -------------//

    private void UpdateInfoExternal(object sender, EventArgs e)
    {
      // Unit-related changes are applied through ModifyUnitsInSignals, which is passed in as a
      // callback; the flag only controls the save mark here.
      bool needUpdateSignals = false;
      mExternal.UpdateInfoExternal(sender, e, ref needUpdateSignals, ModifyUnitsInSignals);

      if (needUpdateSignals)
      {
        // Update project not saved indicator
        UpdateNeedSave(sender, e);
      }
    }

    /// <summary>
    /// The Celsius flag is not read; any unit change rebuilds every signal and restores the user's
    /// settings.
    /// </summary>
    private void ModifyUnitsInSignals(bool changeToCelsius)
    {
      InitializeAndRestore();
    }

    ////Units management

    private void ModifyUnit(object sender, MyEventArgs e)
    {
      // Args[0] is the unit position and Args[2] the refresh flag. A copy of the sender is stored
      // so later edits on the form do not reach the project.
      FjAirUnit modifiedUnit = new FjAirUnit((FjAirUnit)sender);
      int unitIndex = (int)e.Args[0];
      bool updateGridSignals = (bool)e.Args[2];

      // Check If changes have been made
      if (IntesisFj.FJUnitsEqual(modifiedUnit, mExternal.AirUnits[unitIndex]))
      {
        // No change means no signal regeneration, refresh or save mark.
        return;
      }

      // Apply changes in the config
      mExternal.AirUnits[unitIndex] = modifiedUnit;

      // A disabled unit is stored, but its signals are neither regenerated nor removed here, and
      // no save mark is raised.
      if (!modifiedUnit.Enabled)
      {
        return;
      }
      else
      {
        // Signals are deleted before being created again, so the insertion point computed in
        // CreateUnitSignals does not count this unit's old signals.
        DeleteUnitSignals(unitIndex);
        CreateUnitSignals(mExternal.AirUnits[unitIndex]);
      }

      if (updateGridSignals)
      {
        UpdateSignalsGridView(string.Empty, e);
      }

      // Update project not saved indicator
      UpdateNeedSave(string.Empty, e);
    }

    /// <summary>
    /// Handles enabling and disabling a unit. Args[0] is the unit position, Args[2] the refresh
    /// flag and Args[3] whether the enabled state changed. Signals are removed when the unit ends
    /// disabled and created only on a disabled-to-enabled transition.
    /// </summary>
    private void AddRemoveUnit(object sender, EventArgs e)
    {
      MyEventArgs args = (MyEventArgs)e;
      FjAirUnit modifiedUnit = new FjAirUnit((FjAirUnit)sender);
      int unitIndex = (int)args.Args[0];
      bool updateGridSignals = (bool)args.Args[2];
      bool isEnabledChanged = (bool)args.Args[3];

      //Store Enabled values
      //If we want to add (Prev disabled but now added)
      bool prevEnabled = mExternal.AirUnits[unitIndex].Enabled;
      // Both enabled states are read before the list entry is replaced, since afterwards only the
      // new state is available.
      bool edittedEnabled = modifiedUnit.Enabled;

      // Check if any parameter changed
      if (IntesisFj.FJUnitsEqual(modifiedUnit, mExternal.AirUnits[unitIndex]))
      {
        // update gridview and needed signals - avoid this
        if (updateGridSignals && isEnabledChanged)
        {
          // An unchanged unit still refreshes the grid and raises the save mark when the form
          // reports an enabled change and asks for a refresh.
          UpdateSignalsGridView(string.Empty, e);

          // Update project not saved indicator
          UpdateNeedSave(string.Empty, e);
        }

        return;
      }

      // Apply changes in the config
      mExternal.AirUnits[unitIndex] = modifiedUnit;

      // A unit that stays enabled with other fields changed is only stored; its signals are left
      // as they are.
      if (!mExternal.AirUnits[unitIndex].Enabled)
      {
        // Remove this unit signals
        DeleteUnitSignals(unitIndex);
      }
      else if (edittedEnabled && !prevEnabled)
      {
        CreateUnitSignals(mExternal.AirUnits[unitIndex]);
      }

      if (updateGridSignals)
      {
        UpdateSignalsGridView(string.Empty, e);
        // Update project not saved indicator
        UpdateNeedSave(string.Empty, e);
      }
    }

    /// <summary>
    /// Stores a changed unit and marks the project unsaved without touching signals or the grid.
    /// </summary>
    private void ModifyUnitNoUpdate(object sender, EventArgs e)
    {
      MyEventArgs args = (MyEventArgs)e;
      FjAirUnit modifiedUnit = new FjAirUnit((FjAirUnit)sender);
      int unitIndex = (int)args.Args[0];
      // check units
      if (IntesisFj.FJUnitsEqual(modifiedUnit, mExternal.AirUnits[unitIndex]))
      {
        return;
      }

      // Apply changes in the config
      mExternal.AirUnits[unitIndex] = modifiedUnit;

      // Update project not saved indicator
      UpdateNeedSave(string.Empty, e);
    }

    /// <summary>
    /// The sender list is assigned directly, so the project shares it with the caller instead of
    /// copying it.
    /// </summary>
    private void UpdateUnits(object sender, EventArgs e)
    {
      // copy external units to main table
      mExternal.AirUnits = (List<FjAirUnit>)sender;
      UpdateSignalsGridView(string.Empty, e);
    }

    /// <summary>
    /// Renames every BACnet object of one unit so its name carries the unit's current refrigerant
    /// and unit IDs; the FJ object's ConfigID is used as the BacObjects position.
    /// </summary>
    private void ModifyThisUnitSignals(int unitIndex)
    {
      // Save the id list of signals that need modification
      List<int> cfgIDs = mExternal.FjObjects.Where(x => x.AirUnitID == unitIndex).ToList().ConvertAll(x => x.ConfigID);
      foreach (var cfgID in cfgIDs)
      {
        mInternal.BacObjects[cfgID] = ModifyThisObjectName(mInternal.BacObjects[cfgID], mExternal.AirUnits[unitIndex]);
      }
    }

    /// <summary>
    /// Recreates a unit's signal block and re-sorts both lists, so a changed indoor or outdoor type
    /// gets the matching signal set.
    /// </summary>
    private void ChangeUnitType(int unitIndex)
    {
      DeleteUnitSignals(unitIndex);
      CreateUnitSignals(mExternal.AirUnits[unitIndex]);

      // Order new config
      mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
      mExternal.FjObjects = mExternal.FjObjects.OrderBy(o => o.ConfigID).ToList();
    }

    /// <summary>
    /// Deletes from the highest ConfigID down, because DeleteObject treats the ConfigID as a list
    /// position and removing a lower one first would shift the higher ones.
    /// </summary>
    private void DeleteUnitSignals(int unitIndex)
    {
      ////Save the id list of signals that need modification
      var cfgIDs = mExternal.FjObjects.Where(x => x.AirUnitID == unitIndex).ToList().OrderByDescending(x => x.ConfigID).ToList();
      foreach (var cfgID in cfgIDs)
      {
        DeleteObject(cfgID.ConfigID);
      }
    }

    /// <summary>
    /// Keeps the first three characters of the old name and the parts after the third underscore.
    /// Example: "IU_01_02_SetTemp_C" for a unit with RefrigID 4 and UnitID 5 becomes "IU_" +
    /// "04_05", then "_SetTemp" and "_C" are appended, giving "IU_04_05_SetTemp_C".
    /// </summary>
    private BACNetSrvObject ModifyThisObjectName(BACNetSrvObject bacObject, FjAirUnit airUnit)
    {
      var modifiedObject = new BACNetSrvObject(bacObject);
      string idStr = bacObject.Name.Substring(0, 3) + airUnit.RefrigID.ToString("00") + "_" + airUnit.UnitID.ToString("00");
      string[] allStrDivided = bacObject.Name.Split('_');
      string newName = idStr;
      for (int j = 3; j < allStrDivided.Length; j++)
      {
        newName += "_" + allStrDivided[j];
      }

      modifiedObject.Name = newName;
      return modifiedObject;
    }

    /// <summary>
    /// Appends a copy of the sender unit without creating any signals for it.
    /// </summary>
    private void AddUnit(object sender, EventArgs e)
    {
      FjAirUnit unit = new FjAirUnit((FjAirUnit)sender);
      mExternal.AirUnits.Add(unit);
    }

    /// <summary>
    /// Args[0] is the unit position and Args[1] the refresh flag. Signals are created or deleted by
    /// the unit's own Index.
    /// </summary>
    private void EnableUnit(object sender, EventArgs e)
    {
      MyEventArgs myArgs = (MyEventArgs)e;
      int unitIndex = (int)myArgs.Args[0];
      bool updateGrid = (bool)myArgs.Args[1];
      FjAirUnit modifiedUnit = new FjAirUnit((FjAirUnit)sender);

      // A position beyond the list leaves the unit list unchanged, but signals are still created
      // or deleted below.
      if (mExternal.AirUnits.Count > unitIndex)
      {
        mExternal.AirUnits[unitIndex] = modifiedUnit;
      }

      if (modifiedUnit.Enabled)
      {
        CreateUnitSignals(modifiedUnit);
      }
      else
      {
        DeleteUnitSignals(modifiedUnit.Index);
      }

      if (updateGrid)
      {
        // Update project not saved indicator
        UpdateNeedSave(string.Empty, e);

        UpdateSignalsGridView(string.Empty, e);
      }
    }

    /// <summary>
    /// Forwards the form's request to pause grid updates.
    /// </summary>
    private void StopUpdate(object sender, EventArgs e)
    {
      StopUpdateSignalsGridView(string.Empty, e);
    }

    /// <summary>
    /// Stores a copy of the new consumption settings. It rebuilds all signals only when Enabled,
    /// SignalMode or Units changed, since those decide how many consumption signals exist and their
    /// units.
    /// </summary>
    private void UpdateConsumptionFunction(object sender, EventArgs e)
    {
      ConsumptionFunction tempConsu = (ConsumptionFunction)sender;

      //Check if update the signals is required
      bool updatedSignals = (mExternal.ConsumptionFunc.Enabled == tempConsu.Enabled);
      // The flag starts true when nothing relevant changed. For example, only a different input
      // mode keeps it true and skips the rebuild, while a switch from SINGLE_VALUE to
      // COOL_HEAT_MODES sets it false.
      updatedSignals &= (mExternal.ConsumptionFunc.SignalMode == tempConsu.SignalMode);
      updatedSignals &= (mExternal.ConsumptionFunc.Units == tempConsu.Units);

      //Store the consumption function structure
      mExternal.ConsumptionFunc = new ConsumptionFunction(tempConsu);
      // The rebuild reads mExternal.ConsumptionFunc, so it must run after the new settings are
      // stored.
      if (!updatedSignals)
      {
        //Update the signals
        InitializeAndRestore();
      }

      //Set the project as modified
      UpdateNeedSave(string.Empty, e);
    }

    ////--------------------------------//

    //--------- New signal creation -------//
    //Create signals: int-1: unit index in units table
    public void CreateUnitSignals(FjAirUnit unit)
    {
      // The unit's block goes right after the last signal of any unit with a lower AirUnitID,
      // which keeps signals grouped in unit order.
      int configID = CalculteIdToInsert(unit.Index);
      //Calculate how many signals we need
      int numToAdd = GetSignalsToAdd(unit);

      //Preload adding numtoadd or numtoremove
      mInternal.IncrementIdxConfig(configID - 1, numToAdd);
      // Both protocols receive the same shift, the slot before the insertion point and the block
      // size, so their config IDs stay paired for the objects created next.
      mExternal.IncrementIdxConfig(configID - 1, numToAdd);

      // The unit's type chooses between the indoor and outdoor signal sets, and GetSignalsToAdd
      // has to count the same set.
      if (unit.IsIndoor)
      {
        CreateIndoorSignals(unit, configID);
      }
      else
      {
        CreateOutdoorSignals(unit, configID);
      }

      //Order Bac Objects and FJ Objects
      mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
      // New objects are appended by the create helpers, so sorting by ConfigID moves them into
      // their inserted positions.
      mExternal.FjObjects = mExternal.FjObjects.OrderBy(o => o.ConfigID).ToList();
    }

    /// <summary>
    /// Returns 8 for an outdoor unit, and for an indoor unit 38 plus 3 for single-value consumption
    /// or 6 for heat and cool consumption. For example, an indoor unit with COOL_HEAT_MODES gives
    /// 44.
    /// </summary>
    private int GetSignalsToAdd(FjAirUnit unit)
    {
      if (!unit.IsIndoor)
      {
        return COUNT_OU_SIGNALS;
      }

      int extra = 0;
      if (mExternal.ConsumptionFunc.Enabled)
      {
        if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.SINGLE_VALUE)
        {
          extra += 3;
        }
        else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
        {
          extra += 6;
        }
      }
      return COUNT_IU_SIGNALS + extra;
    }

    /// <summary>
    /// Finds the insertion point for a unit's signals. General signals have AirUnitID -1, so they
    /// always count as earlier. Example: with general signals at 0 to 8 and nothing else, unit 0
    /// gets 9; if unit 1 already ends at ConfigID 54, unit 2 gets 55.
    /// </summary>
    private int CalculteIdToInsert(int selectedUnit)
    {
      var prevFjObjs = mExternal.FjObjects.Where(x => x.AirUnitID < selectedUnit).ToList();
      if (prevFjObjs.Count == 0)
      {
        return 0;
      }

      // The highest ConfigID among earlier units is used rather than the list order.
      var lastFjObject = prevFjObjs.OrderByDescending(x => x.ConfigID).First();

      return lastFjObject.ConfigID + 1;
    }

    /// <summary>
    /// The sender is the deleted unit's position. The unit is removed, its signals are deleted, and
    /// higher AirUnitIDs on the remaining signals are lowered by one so they keep pointing at the
    /// same units.
    /// </summary>
    private void RemoveUnit(object sender, EventArgs e)
    {
      int idxDeleted = (int)sender;
      // Remove unit from the array
      mExternal.RemoveUnitFromList(idxDeleted);

      // Remove the signals that belonged to this unit

      foreach (var idConfig in mExternal.FjObjects.Where(x => x.AirUnitID == idxDeleted).OrderByDescending(x => x.ConfigID).ToList())
      {
        DeleteObject(idConfig.ConfigID);
      }

      // Reorder all units (-1)
      for (int i = 0; i < mExternal.FjObjects.Count; i++)
      {
        // Example: after deleting unit 2, signals of unit 5 now refer to unit 4, matching its new
        // list position.
        if (mExternal.FjObjects[i].AirUnitID > idxDeleted)
        {
          mExternal.FjObjects[i].AirUnitID--;
        }
      }

      UpdateSignalsGridView(string.Empty, e);

      // Update project not saved indicator
      UpdateNeedSave(string.Empty, e);
    }

    /// <summary>
    /// Rebuilds all signals from the current units and settings, then copies the user's edits back
    /// onto matching new objects. The snapshots are taken first because InitializeUnitsConfig
    /// clears both lists.
    /// </summary>
    private void InitializeAndRestore()
    {
      //Save modified signal parameters
      List<BACNetSrvObject> userSignals = mInternal.BacObjects.ToList();
      // ToList makes a new list, so clearing the protocol list does not empty the snapshot.
      var userFJobj = mExternal.FjObjects.ToList();

      //Initialize fault signals, general signals and see what to do with the current units
      InitializeUnitsConfig();

      // Objects that have no match in the rebuilt set, for example consumption signals after
      // consumption is disabled, are dropped.
      RestoreUserConfig(userSignals, userFJobj);

      // Update project not saved indicator
      UpdateNeedSave(string.Empty, null);
    }

    /// <summary>
    /// Replaces the unit list with copies of the sender list and deletes every unit-bound signal,
    /// keeping the general ones. It then creates signals for each enabled unit.
    /// </summary>
    private void InitializeUnits(object sender, EventArgs e)
    {
      List<FjAirUnit> newUnits = (List<FjAirUnit>)sender;
      mExternal.AirUnits = new List<FjAirUnit>();
      foreach (FjAirUnit unit in newUnits)
      {
        mExternal.AirUnits.Add(new FjAirUnit(unit));
      }

      // The snapshot is ordered by descending ConfigID so each deletion leaves the lower positions
      // valid.
      foreach (var cfgID in mExternal.FjObjects.Where(x => x.AirUnitID != -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
      {
        DeleteObject(cfgID.ConfigID);
      }

      // Units are processed in list order, and CalculteIdToInsert places each block after
      // lower-numbered units.
      foreach (var unit in mExternal.AirUnits)
      {
        if (unit.Enabled)
        {
          CreateUnitSignals(unit);
        }
      }

      UpdateSignalsGridView(string.Empty, e);
    }

    /// <summary>
    /// Creates the indoor unit's BACnet objects and then its FJ objects, both numbered from
    /// configID, or from the current list end when it is -1. The two blocks have to list the same
    /// signals in the same order so each position pairs a BACnet object with its FJ object.
    /// </summary>
    private void CreateIndoorSignals(FjAirUnit newUnit, int configID = -1)
    {
      //Set limits for temperatures
      int limit;

      // The temperature objects get a different units argument depending on whether the project
      // uses Celsius.
      if (mExternal.TemperatureCelsius)
      {
        limit = 62;
      }
      else
      {
        limit = 64;
      }

      int currentID;
      // When no insertion point is given the block is appended after the existing BACnet objects.
      if (configID == -1)
      {
        currentID = mInternal.BacObjects.Count;
      }
      else
      {
        currentID = configID;
      }

      //create BACnet objects
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_EXIST, currentID++, BacnetType.BI, true, -1, 3, false, false);
      // Arguments after the type are: enabled, units, the state text index into the tables built
      // by InitializeStateTexts, virtual and general flags, then optional state count, conversion,
      // inversion and relinquish default.
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_ONOFF, currentID++, BacnetType.BO, true, -1, 1, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_ONOFF, currentID++, BacnetType.BI, true, -1, 1, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_OPMODE, currentID++, BacnetType.MO, true, -1, 1, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_OPMODE, currentID++, BacnetType.MI, true, -1, 1, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_FANSPEED, currentID++, BacnetType.MO, true, -1, 0, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_FANSPEED, currentID++, BacnetType.MI, true, -1, 0, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_AIRFLOWVT, currentID++, BacnetType.MO, true, -1, 3, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_AIRFLOWVT, currentID++, BacnetType.MI, true, -1, 3, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_AIRFLOWHZ, currentID++, BacnetType.MO, true, -1, 4, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_AIRFLOWHZ, currentID++, BacnetType.MI, true, -1, 4, false, false);
      // The setpoint and all limit commands pass the same relinquish default argument, taken from
      // a signal-index constant.
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_SETPOINT, currentID++, BacnetType.AO, true, limit, 0XFF, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_SETPOINT, currentID++, BacnetType.AI, true, limit, 0XFF, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_AMBTEMP, currentID++, BacnetType.AI, true, limit, 0XFF, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_RC_PROHIBIT, currentID++, BacnetType.MO, true, -1, 2, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_RC_PROHIBIT, currentID++, BacnetType.MI, true, -1, 2, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_THERMOSTAT_OFF, currentID++, BacnetType.BO, true, -1, 7, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_THERMOSTAT_OFF, currentID++, BacnetType.BI, true, -1, 7, false, false);
      // This command is created with conversion ID 2, which InitializeConversions defines as a
      // LUT_REMAP operation.
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_RESET_FILTER, currentID++, BacnetType.BO, true, -1, 6, false, false, -1, 2);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_FILTERSIGN, currentID++, BacnetType.BI, true, -1, 5, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_EMERGENCY, currentID++, BacnetType.BI, true, -1, 8, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_ERROR, currentID++, BacnetType.BI, true, -1, 9, false, false);
      // The error code objects pass an explicit number of states instead of the default -1.
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_ERRORCODE, currentID++, BacnetType.MI, true, -1, 0XFF, false, false, 0XEF);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_TEMPLIMVALID, currentID++, BacnetType.BO, true, -1, 4, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_TEMPLIMVALID, currentID++, BacnetType.BI, true, -1, 4, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM, currentID++, BacnetType.AO, true, limit, 0XFF, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM, currentID++, BacnetType.AI, true, limit, 0XFF, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM, currentID++, BacnetType.AO, true, limit, 0XFF, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM, currentID++, BacnetType.AI, true, limit, 0XFF, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM, currentID++, BacnetType.AO, true, limit, 0XFF, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM, currentID++, BacnetType.AI, true, limit, 0XFF, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_COOLTEMP_HILIM, currentID++, BacnetType.AO, true, limit, 0XFF, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_COOLTEMP_HILIM, currentID++, BacnetType.AI, true, limit, 0XFF, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM, currentID++, BacnetType.AO, true, limit, 0XFF, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM, currentID++, BacnetType.AI, true, limit, 0XFF, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_C_HEATTEMP_HILIM, currentID++, BacnetType.AO, true, limit, 0XFF, false, false, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_HEATTEMP_HILIM, currentID++, BacnetType.AI, true, limit, 0XFF, false, false);
      CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_S_MANAGED_MODE, currentID++, BacnetType.MI, true, -1, 8, false, false);

      //If enabled consumption should exit new signals
      if (mExternal.ConsumptionFunc.Enabled)
      {
        // KWH passes 0 as the conversion argument and other units pass -1; the units argument also
        // switches between two constants depending on MeterUnits.
        int subunits = (mExternal.ConsumptionFunc.Units == MeterUnits.KWH) ? 0 : -1;
        int filter = (mExternal.ConsumptionFunc.Units == MeterUnits.KWH) ? SIG_BAC_FJ_IU_S_FILTERSIGN : SIG_BAC_FJ_IU_C_RESET_FILTER;

        // Only the signal set matching SignalMode is created, which must agree with the 3 or 6
        // that GetSignalsToAdd counted.
        if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.SINGLE_VALUE)
        {
          //Create consumption yesterday, today and total
          CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_CONSUM_YESTERDAY, currentID++, BacnetType.AI, true, filter, 0XFF, false, false, -1, subunits);
          CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_CONSUM_TODAY, currentID++, BacnetType.AI, true, filter, 0XFF, false, false, -1, subunits);
          CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_CONSUM_TOTAL, currentID++, BacnetType.AI, true, filter, 0XFF, false, false, -1, subunits);
        }
        else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
        {
          //Create consumption heat, cool, yesterday, today, total
          CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_CONSUM_YESTERDAY_HEAT, currentID++, BacnetType.AI, true, filter, 0XFF, false, false, -1, subunits);
          CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_CONSUM_TODAY_HEAT, currentID++, BacnetType.AI, true, filter, 0XFF, false, false, -1, subunits);
          CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_CONSUM_TOTAL_HEAT, currentID++, BacnetType.AI, true, filter, 0XFF, false, false, -1, subunits);
          CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_CONSUM_YESTERDAY_COOL, currentID++, BacnetType.AI, true, filter, 0XFF, false, false, -1, subunits);
          CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_CONSUM_TODAY_COOL, currentID++, BacnetType.AI, true, filter, 0XFF, false, false, -1, subunits);
          CreateFJBacNetObject(newUnit, -1, SIG_BAC_FJ_IU_CONSUM_TOTAL_COOL, currentID++, BacnetType.AI, true, filter, 0XFF, false, false, -1, subunits);
        }
      }

      //Set configID
      if (configID == -1)
      {
        // Numbering restarts at the same config ID for the FJ block, so each FJ object gets the ID
        // of its BACnet partner.
        currentID = mExternal.FjObjects.Count;
      }
      else
      {
        currentID = configID;
      }
      // The FJ unit ID is the position of the indoor unit with the same refrigerant and unit IDs
      // in AirUnits, or -1 if none matches.
      int externalId = mExternal.AirUnits.FindIndex(x => x.RefrigID == newUnit.RefrigID && x.UnitID == newUnit.UnitID && x.IsIndoor);

      //create FJ objects
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_EXIST, SIG_BAC_FJ_IU_S_EXIST, true);
      // The first two arguments are the same value before the post-increment; the next flags mark
      // general and enabled signals and whether the signal is a status one, and the last flag
      // marks indoor signals.
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_ONOFF, SIG_BAC_FJ_IU_C_ONOFF, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_ONOFF, SIG_BAC_FJ_IU_S_ONOFF, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_OPMODE, SIG_BAC_FJ_IU_C_OPMODE, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_OPMODE, SIG_BAC_FJ_IU_S_OPMODE, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_FANSPEED, SIG_BAC_FJ_IU_C_FANSPEED, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_FANSPEED, SIG_BAC_FJ_IU_S_FANSPEED, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_AIRFLOWVT, SIG_BAC_FJ_IU_C_AIRFLOWVT, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_AIRFLOWVT, SIG_BAC_FJ_IU_S_AIRFLOWVT, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_AIRFLOWHZ, SIG_BAC_FJ_IU_C_AIRFLOWHZ, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_AIRFLOWHZ, SIG_BAC_FJ_IU_S_AIRFLOWHZ, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_SETPOINT, SIG_BAC_FJ_IU_C_SETPOINT, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_SETPOINT, SIG_BAC_FJ_IU_S_SETPOINT, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_AMBTEMP, SIG_BAC_FJ_IU_S_AMBTEMP, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_RC_PROHIBIT, SIG_BAC_FJ_IU_C_RC_PROHIBIT, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_RC_PROHIBIT, SIG_BAC_FJ_IU_S_RC_PROHIBIT, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_THERMOSTAT_OFF, SIG_BAC_FJ_IU_C_THERMOSTAT_OFF, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_THERMOSTAT_OFF, SIG_BAC_FJ_IU_S_THERMOSTAT_OFF, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_RESET_FILTER, SIG_BAC_FJ_IU_C_RESET_FILTER, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_FILTERSIGN, SIG_BAC_FJ_IU_S_FILTERSIGN, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_EMERGENCY, SIG_BAC_FJ_IU_S_EMERGENCY, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_ERROR, SIG_BAC_FJ_IU_S_ERROR, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_ERRORCODE, SIG_BAC_FJ_IU_S_ERRORCODE, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_TEMPLIMVALID, SIG_BAC_FJ_IU_C_TEMPLIMVALID, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_TEMPLIMVALID, SIG_BAC_FJ_IU_S_TEMPLIMVALID, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM, SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM, SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM, SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM, SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM, SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_COOLTEMP_HILIM, SIG_BAC_FJ_IU_C_COOLTEMP_HILIM, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_COOLTEMP_HILIM, SIG_BAC_FJ_IU_S_COOLTEMP_HILIM, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM, SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM, SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, false, SIG_BAC_FJ_IU_C_HEATTEMP_HILIM, SIG_BAC_FJ_IU_C_HEATTEMP_HILIM, true);
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, SIG_BAC_FJ_IU_S_HEATTEMP_HILIM, SIG_BAC_FJ_IU_S_HEATTEMP_HILIM, true);
      // The first signal-index argument here is a literal rather than the SIG_ constant passed as
      // the second, unlike the calls above.
      mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, 44, SIG_BAC_FJ_IU_S_MANAGED_MODE, true);
      if (mExternal.ConsumptionFunc.Enabled)
      {
        int subunits = (mExternal.ConsumptionFunc.Units == MeterUnits.KWH) ? 0 : -1;
        if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.SINGLE_VALUE)
        {
          // The consumption FJ objects also pass a literal first signal index, the conversion
          // value chosen by MeterUnits and an extra true flag.
          mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, 53, SIG_BAC_FJ_IU_CONSUM_YESTERDAY, true, subunits, true);
          mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, 52, SIG_BAC_FJ_IU_CONSUM_TODAY, true, subunits, true);
          mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, 51, SIG_BAC_FJ_IU_CONSUM_TOTAL, true, subunits, true);
        }
        else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
        {
          mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, 47, SIG_BAC_FJ_IU_CONSUM_YESTERDAY_HEAT, true, subunits, true);
          mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, 46, SIG_BAC_FJ_IU_CONSUM_TODAY_HEAT, true, subunits, true);
          mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, 45, SIG_BAC_FJ_IU_CONSUM_TOTAL_HEAT, true, subunits, true);
          mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, 50, SIG_BAC_FJ_IU_CONSUM_YESTERDAY_COOL, true, subunits, true);
          mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, 49, SIG_BAC_FJ_IU_CONSUM_TODAY_COOL, true, subunits, true);
          mExternal.CreateFJObject(currentID, currentID++, externalId, false, true, true, 48, SIG_BAC_FJ_IU_CONSUM_TOTAL_COOL, true, subunits, true);
        }
      }
    }

    /// <summary>
    /// Creates one BACnet object whose name, instance number and allowed-values text are derived
    /// from the unit and signal index. The active flag comes from the address store, so a signal
    /// the user had disabled can keep that state when it is recreated.
    /// </summary>
    private void CreateFJBacNetObject(FjAirUnit unit, int ouIndex, int idxSignal, int cfgID, BacnetType type, bool enabled, int units,
      int stateIndex, bool isVirtual, bool isGeneral, int numStates = -1, int conversionID = -1, bool conversionInverted = false, int relinquishDef = -1)
    {
      // A null unit, used for general signals, is stored with unit index -1.
      int unitIndex = unit != null ? unit.Index : -1;
      // The store is keyed by signal, indoor unit and outdoor index, and the enabled argument
      // serves as the default when nothing is stored.
      var enabledAddress = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, unitIndex, ouIndex, -1);
      mInternal.CreateBacNetObject(GetBACNameFromIndex(unit, idxSignal, ouIndex), type,
            enabledAddress, units, stateIndex, -1, -1, cfgID, cfgID, isVirtual, true,
            GetBACInstanceFromFJUnit(unit, idxSignal, ouIndex), numStates, isGeneral, GetAllowedValues(unitIndex, ouIndex, idxSignal), conversionID, conversionInverted, relinquishDef);
    }

    /// <summary>
    /// Builds the default object name. An indoor unit yields "IU_" + two-digit refrigerant ID + "_"
    /// + two-digit unit ID + "_" + suffix; for example RefrigID 3, UnitID 7 and the setpoint
    /// command give "IU_03_07_SetTemp_C". An outdoor unit uses "OU_", and a null unit gets a fixed
    /// general name.
    /// </summary>
    private string GetBACNameFromIndex(FjAirUnit unit, int signalSpecIndex, int outdoorIndex = -1)
    {
      string idStr;
      // An outdoor index of -1 selects the indoor table even though indoor and outdoor signal
      // numbers overlap.
      if (unit != null && outdoorIndex == -1) //IU
      {
        idStr = "IU_" + unit.RefrigID.ToString("00") + "_" + unit.UnitID.ToString("00") + "_";
        switch (signalSpecIndex)
        {
          case SIG_BAC_FJ_IU_S_EXIST:
            return idStr + "Exists_S";
          case SIG_BAC_FJ_IU_C_ONOFF:
            return idStr + "Operation_C";
          case SIG_BAC_FJ_IU_S_ONOFF:
            return idStr + "Operation_S";
          case SIG_BAC_FJ_IU_C_OPMODE:
            return idStr + "OperationMode_C";
          case SIG_BAC_FJ_IU_S_OPMODE:
            return idStr + "OperationMode_S";
          case SIG_BAC_FJ_IU_C_FANSPEED:
            return idStr + "FanSpeed_C";
          case SIG_BAC_FJ_IU_S_FANSPEED:
            return idStr + "FanSpeed_S";
          case SIG_BAC_FJ_IU_C_AIRFLOWVT:
            return idStr + "AirFlowDirVT_C";
          case SIG_BAC_FJ_IU_S_AIRFLOWVT:
            return idStr + "AirFlowDirVT_S";
          case SIG_BAC_FJ_IU_C_AIRFLOWHZ:
            return idStr + "AirFlowDirHZ_C";
          case SIG_BAC_FJ_IU_S_AIRFLOWHZ:
            return idStr + "AirFlowDirHZ_S";
          case SIG_BAC_FJ_IU_C_SETPOINT:
            return idStr + "SetTemp_C";
          case SIG_BAC_FJ_IU_S_SETPOINT:
            return idStr + "SetTemp_S";
          case SIG_BAC_FJ_IU_S_AMBTEMP:
            return idStr + "SpaceTemp_S";
          case SIG_BAC_FJ_IU_C_RC_PROHIBIT:
            return idStr + "RC_Prohibit_C";
          case SIG_BAC_FJ_IU_S_RC_PROHIBIT:
            return idStr + "RC_Prohibit_S";
          case SIG_BAC_FJ_IU_C_THERMOSTAT_OFF:
            return idStr + "ThermostatOFF_C";
          case SIG_BAC_FJ_IU_S_THERMOSTAT_OFF:
            return idStr + "ThermostatOFF_S";
          case SIG_BAC_FJ_IU_C_RESET_FILTER:
            return idStr + "Reset_Filter_C";
          case SIG_BAC_FJ_IU_S_FILTERSIGN:
            return idStr + "FilterSign_S";
          case SIG_BAC_FJ_IU_S_EMERGENCY:
            return idStr + "Emergency_S";
          case SIG_BAC_FJ_IU_S_ERROR:
            return idStr + "Error_S";
          case SIG_BAC_FJ_IU_S_ERRORCODE:
            return idStr + "ErrorCode_S";
          case SIG_BAC_FJ_IU_C_TEMPLIMVALID:
            return idStr + "TempLimValid_C";
          case SIG_BAC_FJ_IU_S_TEMPLIMVALID:
            return idStr + "TempLimValid_S";
          case SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM:
            return idStr + "AutoTempLoLim_C";
          case SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM:
            return idStr + "AutoTempLoLim_S";
          case SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM:
            return idStr + "AutoTempHiLim_C";
          case SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM:
            return idStr + "AutoTempHiLim_S";
          case SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM:
            return idStr + "CoolTempLoLim_C";
          case SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM:
            return idStr + "CoolTempLoLim_S";
          case SIG_BAC_FJ_IU_C_COOLTEMP_HILIM:
            return idStr + "CoolTempHiLim_C";
          case SIG_BAC_FJ_IU_S_COOLTEMP_HILIM:
            return idStr + "CoolTempHiLim_S";
          case SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM:
            return idStr + "HeatTempLoLim_C";
          case SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM:
            return idStr + "HeatTempLoLim_S";
          case SIG_BAC_FJ_IU_C_HEATTEMP_HILIM:
            return idStr + "HeatTempHiLim_C";
          case SIG_BAC_FJ_IU_S_HEATTEMP_HILIM:
            return idStr + "HeatTempHiLim_S";
          case SIG_BAC_FJ_IU_S_MANAGED_MODE:
            return idStr + "Managed_Mode_S";
          case SIG_BAC_FJ_IU_CONSUM_YESTERDAY:
            return idStr + "Consumption Yesterday";
          case SIG_BAC_FJ_IU_CONSUM_TODAY:
            return idStr + "Consumption Today";
          case SIG_BAC_FJ_IU_CONSUM_TOTAL:
            return idStr + "Consumption Total";
          case SIG_BAC_FJ_IU_CONSUM_YESTERDAY_HEAT:
            return idStr + "Consumption Yesterday Heat";
          case SIG_BAC_FJ_IU_CONSUM_TODAY_HEAT:
            return idStr + "Consumption Today Heat";
          case SIG_BAC_FJ_IU_CONSUM_TOTAL_HEAT:
            return idStr + "Consumption Total Heat";
          case SIG_BAC_FJ_IU_CONSUM_YESTERDAY_COOL:
            return idStr + "Consumption Yesterday Cool";
          case SIG_BAC_FJ_IU_CONSUM_TODAY_COOL:
            return idStr + "Consumption Today Cool";
          case SIG_BAC_FJ_IU_CONSUM_TOTAL_COOL:
            return idStr + "Consumption Total Cool";
          default:
            break;
        }
      }
      else if (unit != null && outdoorIndex != -1) //OU
      {
        // The outdoor prefix is built from the same two IDs, so a refrigerant and unit pair can
        // appear with both IU and OU prefixes.
        idStr = "OU_" + unit.RefrigID.ToString("00") + "_" + unit.UnitID.ToString("00") + "_";
        switch (signalSpecIndex)
        {
          case SIG_BAC_FJ_OU_C_CAPACITY_SAVE:
            return idStr + "CapacitySave_C";
          case SIG_BAC_FJ_OU_S_CAPACITY_SAVE:
            return idStr + "CapacitySave_S";
          case SIG_BAC_FJ_OU_C_FORCED_OFF:
            return idStr + "ForcedOff_C";
          case SIG_BAC_FJ_OU_S_FORCED_OFF:
            return idStr + "ForcedOff_S";
          case SIG_BAC_FJ_OU_C_LOW_NOISE_OP:
            return idStr + "LowNoiseOp_C";
          case SIG_BAC_FJ_OU_S_LOW_NOISE_OP:
            return idStr + "LowNoiseOp_S";
          case SIG_BAC_FJ_OU_S_ERROR:
            return idStr + "Error_S";
          case SIG_BAC_FJ_OU_S_ERROR_CODE:
            return idStr + "ErrorCode_S";
          default:
            break;
        }
      }
      else //General
      {
        // General names have no unit prefix, since one set exists per project.
        switch (signalSpecIndex)
        {
          case SIG_BAC_FJ_ALL_C_GATEWAYES:
            return "Gateway_ES_C";
          case SIG_BAC_FJ_ALL_S_GATEWAYES:
            return "Gateway_ES_S";
          case SIG_BAC_FJ_ALL_S_ERROR:
            return "Gateway_Error_S";
          case SIG_BAC_FJ_ALL_S_ERRORCODE:
            return "Gateway_ErrorCode_S";
          case SIG_BAC_FJ_ALL_C_ONOFF:
            return "Batch_Operation_C";
          case SIG_BAC_FJ_ALL_C_MODE:
            return "Batch_OperationMode_C";
          case SIG_BAC_FJ_ALL_C_FANSPEED:
            return "Batch_Fanspeed_C";
          case SIG_BAC_FJ_ALL_C_SETPOINT:
            return "Batch_SetTemp_C";
          case SIG_BAC_FJ_ALL_S_DISABLE:
            return "Batch_RC_Prohibition_C";
          default:
            break;
        }
      }

      // Signal indexes missing from the chosen table fall through to an empty name.
      return string.Empty;
    }

    /// <summary>
    /// Returns the BACnet instance number. In CUSTOM mode a stored address for the same signal and
    /// unit wins. Otherwise general signals get small fixed numbers, indoor signals get 100 per
    /// indoor unit plus an offset, and outdoor signals get 10000 plus 25 per outdoor unit plus an
    /// offset.
    /// </summary>
    private int GetBACInstanceFromFJUnit(FjAirUnit unit, int signalIndex = SIG_BAC_FJ_ALL_C_GATEWAYES, int ouIndex = -1)
    {
      int unitIndex = unit == null ? -1 : unit.Index;
      //Check if a custom address has been stored for this address in the previous interation
      if (mInternal.InstanceMode == BacInstanceMode.CUSTOM && AddressesStorer.Contains(signalIndex, unitIndex, ouIndex, -1, true))
      {
        // The stored address is held as text and converted back to an integer.
        return Convert.ToInt32(AddressesStorer.GetAddress(signalIndex, unitIndex, ouIndex, -1, true));
      }
      // Else apply internal algorithm

      int outVal;
      //For general signals
      if (ouIndex == -1 && unit == null)
      {
        // General instances repeat across object types; the numbers only need to differ between
        // signals of the same BACnet type.
        switch (signalIndex)
        {
          case SIG_BAC_FJ_ALL_C_GATEWAYES:
            return 0;
          case SIG_BAC_FJ_ALL_S_GATEWAYES:
            return 0;
          case SIG_BAC_FJ_ALL_S_ERROR:
            return 1;
          case SIG_BAC_FJ_ALL_S_ERRORCODE:
            return 0;
          case SIG_BAC_FJ_ALL_C_ONOFF:
            return 1;
          case SIG_BAC_FJ_ALL_C_MODE:
            return 0;
          case SIG_BAC_FJ_ALL_C_FANSPEED:
            return 1;
          case SIG_BAC_FJ_ALL_C_SETPOINT:
            return 0;
          case SIG_BAC_FJ_ALL_S_DISABLE:
            return 2;
          default:
            //In theory there can't be this case
            return -1;
        }
      }
      //For IU
      else if (ouIndex == -1 && unit != null)
      {
        // Offsets restart per BACnet type, so a command and its status can share an offset when
        // one is an output and the other an input.
        switch (signalIndex)
        {
          case SIG_BAC_FJ_IU_S_EXIST:
            outVal = 0;
            break;
          case SIG_BAC_FJ_IU_C_ONOFF:
            outVal = 0;
            break;
          case SIG_BAC_FJ_IU_S_ONOFF:
            outVal = 1;
            break;
          case SIG_BAC_FJ_IU_C_OPMODE:
            outVal = 0;
            break;
          case SIG_BAC_FJ_IU_S_OPMODE:
            outVal = 0;
            break;
          case SIG_BAC_FJ_IU_C_FANSPEED:
            outVal = 1;
            break;
          case SIG_BAC_FJ_IU_S_FANSPEED:
            outVal = 1;
            break;
          case SIG_BAC_FJ_IU_C_AIRFLOWVT:
            outVal = 2;
            break;
          case SIG_BAC_FJ_IU_S_AIRFLOWVT:
            outVal = 2;
            break;
          case SIG_BAC_FJ_IU_C_AIRFLOWHZ:
            outVal = 3;
            break;
          case SIG_BAC_FJ_IU_S_AIRFLOWHZ:
            outVal = 3;
            break;
          case SIG_BAC_FJ_IU_C_SETPOINT:
            outVal = 0;
            break;
          case SIG_BAC_FJ_IU_S_SETPOINT:
            outVal = 0;
            break;
          case SIG_BAC_FJ_IU_S_AMBTEMP:
            outVal = 1;
            break;
          case SIG_BAC_FJ_IU_C_RC_PROHIBIT:
            outVal = 4;
            break;
          case SIG_BAC_FJ_IU_S_RC_PROHIBIT:
            outVal = 4;
            break;
          case SIG_BAC_FJ_IU_C_THERMOSTAT_OFF:
            outVal = 1;
            break;
          case SIG_BAC_FJ_IU_S_THERMOSTAT_OFF:
            outVal = 2;
            break;
          case SIG_BAC_FJ_IU_C_RESET_FILTER:
            outVal = 2;
            break;
          case SIG_BAC_FJ_IU_S_FILTERSIGN:
            outVal = 3;
            break;
          case SIG_BAC_FJ_IU_S_EMERGENCY:
            outVal = 4;
            break;
          case SIG_BAC_FJ_IU_S_ERROR:
            outVal = 5;
            break;
          case SIG_BAC_FJ_IU_S_ERRORCODE:
            outVal = 5;
            break;
          case SIG_BAC_FJ_IU_C_TEMPLIMVALID:
            outVal = 3;
            break;
          case SIG_BAC_FJ_IU_S_TEMPLIMVALID:
            outVal = 6;
            break;
          case SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM:
            outVal = 1;
            break;
          case SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM:
            outVal = 2;
            break;
          case SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM:
            outVal = 2;
            break;
          case SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM:
            outVal = 3;
            break;
          case SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM:
            outVal = 3;
            break;
          case SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM:
            outVal = 4;
            break;
          case SIG_BAC_FJ_IU_C_COOLTEMP_HILIM:
            outVal = 4;
            break;
          case SIG_BAC_FJ_IU_S_COOLTEMP_HILIM:
            outVal = 5;
            break;
          case SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM:
            outVal = 5;
            break;
          case SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM:
            outVal = 6;
            break;
          case SIG_BAC_FJ_IU_C_HEATTEMP_HILIM:
            outVal = 6;
            break;
          case SIG_BAC_FJ_IU_S_HEATTEMP_HILIM:
            outVal = 7;
            break;
          case SIG_BAC_FJ_IU_S_MANAGED_MODE:
            outVal = 6;
            break;
          case SIG_BAC_FJ_IU_CONSUM_YESTERDAY:
            outVal = 8;
            break;
          case SIG_BAC_FJ_IU_CONSUM_TODAY:
            outVal = 9;
            break;
          case SIG_BAC_FJ_IU_CONSUM_TOTAL:
            outVal = 10;
            break;
          case SIG_BAC_FJ_IU_CONSUM_YESTERDAY_HEAT:
            outVal = 11;
            break;
          case SIG_BAC_FJ_IU_CONSUM_TODAY_HEAT:
            outVal = 12;
            break;
          case SIG_BAC_FJ_IU_CONSUM_TOTAL_HEAT:
            outVal = 13;
            break;
          case SIG_BAC_FJ_IU_CONSUM_YESTERDAY_COOL:
            outVal = 14;
            break;
          case SIG_BAC_FJ_IU_CONSUM_TODAY_COOL:
            outVal = 15;
            break;
          case SIG_BAC_FJ_IU_CONSUM_TOTAL_COOL:
            outVal = 16;
            break;
          default:
            outVal = 0;
            break;
        }

        // Example: the second indoor unit in list order (position 1) with the on/off status offset
        // 1 gives (1 + 1) * 100 + 1 = 201. A unit that cannot be found makes IndexOf return -1,
        // giving just the offset.
        return ((mExternal.AirUnits.Where(x => x.IsIndoor).ToList().IndexOf(mExternal.AirUnits.Find(x => x.Index == unit.Index))) + 1) * 100 + outVal;
      }
      //For OU
      else if (ouIndex != -1 && unit != null)
      {
        // Outdoor offsets also repeat between object types, and only 0 to 2 are used, so each
        // outdoor unit stays inside its 25-number slot.
        switch (signalIndex)
        {
          case SIG_BAC_FJ_OU_C_CAPACITY_SAVE:
            outVal = 0;
            break;
          case SIG_BAC_FJ_OU_S_CAPACITY_SAVE:
            outVal = 0;
            break;
          case SIG_BAC_FJ_OU_C_FORCED_OFF:
            outVal = 0;
            break;
          case SIG_BAC_FJ_OU_S_FORCED_OFF:
            outVal = 0;
            break;
          case SIG_BAC_FJ_OU_C_LOW_NOISE_OP:
            outVal = 1;
            break;
          case SIG_BAC_FJ_OU_S_LOW_NOISE_OP:
            outVal = 1;
            break;
          case SIG_BAC_FJ_OU_S_ERROR:
            outVal = 1;
            break;
          case SIG_BAC_FJ_OU_S_ERROR_CODE:
            outVal = 2;
            break;
          default:
            outVal = 0;
            break;
        }

        // Example: the first outdoor unit (position 0) with the error code offset 2 gives 0 * 25 +
        // 10000 + 2 = 10002; the second would start at 10025. The unit is found by ouIndex, not by
        // unit.Index.
        return ((mExternal.AirUnits.Where(x => !x.IsIndoor).ToList().IndexOf(mExternal.AirUnits.Find(x => x.Index == ouIndex)))) * 25 + 10000 + outVal;
      }
      // A unit with an outdoor index but no unit object gets -1.
      return -1;
    }

    /// <summary>
    /// Returns the text shown to users for a signal's allowed values. Temperature signals show only
    /// the project's temperature unit, and consumption signals show kWh or Wh according to
    /// MeterUnits.
    /// </summary>
    private string GetAllowedValues(int iuIndex, int ouIndex, int signalSpecIndex)
    {
      string temp;
      // The temperature symbol is chosen once and shared by every temperature-type signal in all
      // three tables.
      if (mExternal.TemperatureCelsius)
      {
        temp = "°C";
      }
      else
      {
        temp = "°F";
      }
      // The indoor table applies only when an indoor index is given and the outdoor index is -1.
      if (iuIndex != -1 && ouIndex == -1)
      {
        switch (signalSpecIndex)
        {
          case SIG_BAC_FJ_IU_S_EXIST:
            return "0-Not Exist, 1-Exist";
          case SIG_BAC_FJ_IU_C_ONOFF:
            return "0-OFF, 1-ON";
          case SIG_BAC_FJ_IU_S_ONOFF:
            return "0-OFF, 1-ON";
          case SIG_BAC_FJ_IU_C_OPMODE:
            return "1-Cool, 2-Heat, 3-Fan, 4-Dry, 5-Auto";
          case SIG_BAC_FJ_IU_S_OPMODE:
            return "1-Cool, 2-Heat, 3-Fan, 4-Dry, 5-Auto";
          case SIG_BAC_FJ_IU_C_FANSPEED:
            return "1-Low, 2-High, 3-Med, 4-Auto, 5-Quiet, 6-Med_Low, 7-Med_High";
          case SIG_BAC_FJ_IU_S_FANSPEED:
            return "1-Low, 2-High, 3-Med, 4-Auto, 5-Quiet, 6-Med_Low, 7-Med_High";
          case SIG_BAC_FJ_IU_C_AIRFLOWVT:
            return "1-Pos1, 2-Pos2, 3-Pos3, 4-Pos4, 5-Swing";
          case SIG_BAC_FJ_IU_S_AIRFLOWVT:
            return "1-Pos1, 2-Pos2, 3-Pos3, 4-Pos4, 5-Swing";
          case SIG_BAC_FJ_IU_C_AIRFLOWHZ:
            return "1-Pos1, 2-Pos2, 3-Pos3, 4-Pos4, 5-Pos5, 6-Swing";
          case SIG_BAC_FJ_IU_S_AIRFLOWHZ:
            return "1-Pos1, 2-Pos2, 3-Pos3, 4-Pos4, 5-Pos5, 6-Swing";
          case SIG_BAC_FJ_IU_C_SETPOINT:
          case SIG_BAC_FJ_IU_S_SETPOINT:
          case SIG_BAC_FJ_IU_S_AMBTEMP:
            return temp;
          case SIG_BAC_FJ_IU_C_RC_PROHIBIT:
            return "1 to 65 (check manual)";
          case SIG_BAC_FJ_IU_S_RC_PROHIBIT:
            return "1 to 65 (check manual)";
          case SIG_BAC_FJ_IU_C_THERMOSTAT_OFF:
            return "0-Reset, 1-Set";
          case SIG_BAC_FJ_IU_S_THERMOSTAT_OFF:
            return "0-Reset, 1-Set";
          case SIG_BAC_FJ_IU_C_RESET_FILTER:
            return "0-Not Reset, 1-Reset";
          case SIG_BAC_FJ_IU_S_FILTERSIGN:
            return "0-No sign, 1-Sign";
          case SIG_BAC_FJ_IU_S_EMERGENCY:
            return "0-Normal, 1-Stop";
          case SIG_BAC_FJ_IU_S_ERROR:
            return "0-Normal, 1-Fault";
          case SIG_BAC_FJ_IU_S_ERRORCODE:
            return "1-No Error, X-Error";
          case SIG_BAC_FJ_IU_C_TEMPLIMVALID:
            return "0-Invalid, 1-Valid";
          case SIG_BAC_FJ_IU_S_TEMPLIMVALID:
            return "0-Invalid, 1-Valid";
          case SIG_BAC_FJ_IU_C_AUTOTEMP_LOWLIM:
          case SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM:
          case SIG_BAC_FJ_IU_C_AUTOTEMP_HILIM:
          case SIG_BAC_FJ_IU_S_AUTOTEMP_HILIM:
          case SIG_BAC_FJ_IU_C_COOLTEMP_LOWLIM:
          case SIG_BAC_FJ_IU_S_COOLTEMP_LOWLIM:
          case SIG_BAC_FJ_IU_C_COOLTEMP_HILIM:
          case SIG_BAC_FJ_IU_S_COOLTEMP_HILIM:
          case SIG_BAC_FJ_IU_C_HEATTEMP_LOWLIM:
          case SIG_BAC_FJ_IU_S_HEATTEMP_LOWLIM:
          case SIG_BAC_FJ_IU_C_HEATTEMP_HILIM:
          case SIG_BAC_FJ_IU_S_HEATTEMP_HILIM:
            return temp;
          case SIG_BAC_FJ_IU_S_MANAGED_MODE:
            return "1-None, 2-Master, 3-Slave, 4-External";

          //Consumption signals
          case SIG_BAC_FJ_IU_CONSUM_YESTERDAY:
          case SIG_BAC_FJ_IU_CONSUM_TODAY:
          case SIG_BAC_FJ_IU_CONSUM_TOTAL:
          case SIG_BAC_FJ_IU_CONSUM_YESTERDAY_HEAT:
          case SIG_BAC_FJ_IU_CONSUM_TODAY_HEAT:
          case SIG_BAC_FJ_IU_CONSUM_TOTAL_HEAT:
          case SIG_BAC_FJ_IU_CONSUM_YESTERDAY_COOL:
          case SIG_BAC_FJ_IU_CONSUM_TODAY_COOL:
          case SIG_BAC_FJ_IU_CONSUM_TOTAL_COOL:
            // Consumption units follow the project's consumption settings, not the temperature
            // setting.
            if (mExternal.ConsumptionFunc.Units == MeterUnits.KWH)
            {
              return "kWh";
            }
            else
            {
              return "Wh";
            }
          default:
            break;
        }
      }
      else if (ouIndex != -1)
      {
        // Any outdoor index selects the outdoor table, whatever the indoor index holds.
        switch (signalSpecIndex)
        {
          case SIG_BAC_FJ_OU_C_CAPACITY_SAVE:
            return "1-Not Set, 2-100%, 3-90%, 4-80%, 5-70%, 6-60%, 7-50%, 8-40%";
          case SIG_BAC_FJ_OU_S_CAPACITY_SAVE:
            return "1-Not Set, 2-100%, 3-90%, 4-80%, 5-70%, 6-60%, 7-50%, 8-40%";
          case SIG_BAC_FJ_OU_C_FORCED_OFF:
            return "0-Reset, 1-Set";
          case SIG_BAC_FJ_OU_S_FORCED_OFF:
            return "0-Reset, 1-Set";
          case SIG_BAC_FJ_OU_C_LOW_NOISE_OP:
            return "1-Stop, 2-Lev1_Quiet, 3-Lev1_Ability, 4-Lev2_Quiet, 5-Lev2_Ability, 6-Lev3_Quiet, 7-Lev3_Ability";
          case SIG_BAC_FJ_OU_S_LOW_NOISE_OP:
            return "1 to 16 (check manual)";
          case SIG_BAC_FJ_OU_S_ERROR:
            return "0-Normal, 1-Fault";
          case SIG_BAC_FJ_OU_S_ERROR_CODE:
            return "1-No Error, X-Error";
          default:
            break;
        }
      }
      else
      {
        // Both indexes at -1 select the general table.
        switch (signalSpecIndex)
        {
          case SIG_BAC_FJ_ALL_C_GATEWAYES:
            return "0-Not Used, 1-Energy Saving";
          case SIG_BAC_FJ_ALL_S_GATEWAYES:
            return "0-Not Used, 1-Energy Saving";
          case SIG_BAC_FJ_ALL_S_ERROR:
            return "0-Normal, 1-Abnormal";
          case SIG_BAC_FJ_ALL_S_ERRORCODE:
            return "1-No Error, 2-Hardware Comm Error, 3-No Config Error";
          case SIG_BAC_FJ_ALL_C_ONOFF:
            return "0-OFF, 1-ON";
          case SIG_BAC_FJ_ALL_C_MODE:
            return "1-Cool, 2-Heat, 3-Fan, 4-Dry, 5-Auto";
          case SIG_BAC_FJ_ALL_C_FANSPEED:
            return "1-Low, 2-High, 3-Med, 4-Auto, 5-Quiet, 6-Med_Low, 7-Med_High";
          case SIG_BAC_FJ_ALL_C_SETPOINT:
            return temp;
          case SIG_BAC_FJ_ALL_S_DISABLE:
            return "1-No disabled, 2-Disabled";
          default:
            break;
        }
      }

      return string.Empty;
    }
    /// <summary>
    /// Creates the eight outdoor BACnet objects and their FJ partners with the same config IDs. The
    /// unit's own Index is passed as the outdoor index, so naming and numbering use the OU rules.
    /// </summary>
    private void CreateOutdoorSignals(FjAirUnit newUnit, int configID = -1)
    {
      int currentID;
      if (configID == -1)
      {
        currentID = mInternal.BacObjects.Count;
      }
      else
      {
        currentID = configID;
      }

      //create BACnet objects
      CreateFJBacNetObject(newUnit, newUnit.Index, SIG_BAC_FJ_OU_C_CAPACITY_SAVE, currentID++, BacnetType.MO, true, -1, 5, false, false);
      // Each outdoor object is non-virtual, and the state indexes select the capacity, set/reset,
      // low-noise and fault texts from InitializeStateTexts.
      CreateFJBacNetObject(newUnit, newUnit.Index, SIG_BAC_FJ_OU_S_CAPACITY_SAVE, currentID++, BacnetType.MI, true, -1, 5, false, false);
      CreateFJBacNetObject(newUnit, newUnit.Index, SIG_BAC_FJ_OU_C_FORCED_OFF, currentID++, BacnetType.BO, true, -1, 7, false, false);
      CreateFJBacNetObject(newUnit, newUnit.Index, SIG_BAC_FJ_OU_S_FORCED_OFF, currentID++, BacnetType.BI, true, -1, 7, false, false);
      CreateFJBacNetObject(newUnit, newUnit.Index, SIG_BAC_FJ_OU_C_LOW_NOISE_OP, currentID++, BacnetType.MO, true, -1, 7, false, false);
      CreateFJBacNetObject(newUnit, newUnit.Index, SIG_BAC_FJ_OU_S_LOW_NOISE_OP, currentID++, BacnetType.MI, true, -1, 6, false, false);
      CreateFJBacNetObject(newUnit, newUnit.Index, SIG_BAC_FJ_OU_S_ERROR, currentID++, BacnetType.BI, true, -1, 9, false, false);
      // The last call uses currentID without incrementing, since the block ends here.
      CreateFJBacNetObject(newUnit, newUnit.Index, SIG_BAC_FJ_OU_S_ERROR_CODE, currentID, BacnetType.MI, true, -1, 0XFF, false, false, 0XEF);

      if (configID == -1)
      {
        currentID = mExternal.FjObjects.Count;
      }
      else
      {
        currentID = configID;
      }
      // The FJ unit ID is the position of the outdoor unit with the same refrigerant and unit IDs
      // in the full AirUnits list.
      int externalIndex = mExternal.AirUnits.FindIndex(x => x.RefrigID == newUnit.RefrigID && x.UnitID == newUnit.UnitID && !x.IsIndoor);

      //create FJ objects
      mExternal.CreateFJObject(currentID, currentID++, externalIndex, false, true, false, SIG_BAC_FJ_OU_C_CAPACITY_SAVE, SIG_BAC_FJ_OU_C_CAPACITY_SAVE);
      mExternal.CreateFJObject(currentID, currentID++, externalIndex, false, true, true, SIG_BAC_FJ_OU_S_CAPACITY_SAVE, SIG_BAC_FJ_OU_S_CAPACITY_SAVE);
      mExternal.CreateFJObject(currentID, currentID++, externalIndex, false, true, false, SIG_BAC_FJ_OU_C_FORCED_OFF, SIG_BAC_FJ_OU_C_FORCED_OFF);
      mExternal.CreateFJObject(currentID, currentID++, externalIndex, false, true, true, SIG_BAC_FJ_OU_S_FORCED_OFF, SIG_BAC_FJ_OU_S_FORCED_OFF);
      mExternal.CreateFJObject(currentID, currentID++, externalIndex, false, true, false, SIG_BAC_FJ_OU_C_LOW_NOISE_OP, SIG_BAC_FJ_OU_C_LOW_NOISE_OP);
      mExternal.CreateFJObject(currentID, currentID++, externalIndex, false, true, true, SIG_BAC_FJ_OU_S_LOW_NOISE_OP, SIG_BAC_FJ_OU_S_LOW_NOISE_OP);
      mExternal.CreateFJObject(currentID, currentID++, externalIndex, false, true, true, SIG_BAC_FJ_OU_S_ERROR, SIG_BAC_FJ_OU_S_ERROR);
      // As on the BACnet side, the final object takes the last ID without incrementing, giving
      // eight IDs from configID.
      mExternal.CreateFJObject(currentID, currentID, externalIndex, false, true, true, SIG_BAC_FJ_OU_S_ERROR_CODE, SIG_BAC_FJ_OU_S_ERROR_CODE);
    }

    /// <summary>
    /// Creates the nine general objects: BACnet objects with a null unit that are virtual and
    /// general, plus FJ objects with unit ID -1 and the general flag set. CreateBroadcastSignals
    /// calls it with offset 0, so they sit first.
    /// </summary>
    private void CreateGeneralSignalsWithParams(int configID = -1)
    {
      //Set limits for temperatures
      int limit;

      if (mExternal.TemperatureCelsius)
      {
        limit = 62;
      }
      else
      {
        limit = 64;
      }

      int currentID;
      if (configID == -1)
      {
        currentID = mInternal.BacObjects.Count;
      }
      else
      {
        currentID = configID;
      }
      //create BACnet objects
      CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_C_GATEWAYES, currentID++, BacnetType.BO, true, -1, 0, true, true);
      // General objects all use -1 as the unit index, which gives them the fixed general names and
      // instance numbers.
      CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_S_GATEWAYES, currentID++, BacnetType.BI, true, -1, 0, true, true);
      CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_S_ERROR, currentID++, BacnetType.BI, true, -1, 2, true, true);
      CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_S_ERRORCODE, currentID++, BacnetType.MI, true, -1, -1, true, true);
      CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_C_ONOFF, currentID++, BacnetType.BO, true, -1, 1, true, true);
      CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_C_MODE, currentID++, BacnetType.MO, true, -1, 1, true, true);
      CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_C_FANSPEED, currentID++, BacnetType.MO, true, -1, 0, true, true);
      CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_C_SETPOINT, currentID++, BacnetType.AO, true, limit, -1, true, true, -1, -1, false, SIG_BAC_FJ_IU_S_AUTOTEMP_LOWLIM);
      CreateFJBacNetObject(null, -1, SIG_BAC_FJ_ALL_S_DISABLE, currentID, BacnetType.MO, true, -1, 2, true, true);

      if (configID == -1)
      {
        currentID = mExternal.FjObjects.Count;
      }
      else
      {
        currentID = configID;
      }

      //create FJ objects
      mExternal.CreateFJObject(currentID, currentID++, -1, true, true, false, SIG_BAC_FJ_ALL_C_GATEWAYES, SIG_BAC_FJ_ALL_C_GATEWAYES);
      // FJ general objects are marked general, which the first flag after the unit ID controls.
      mExternal.CreateFJObject(currentID, currentID++, -1, true, true, true, SIG_BAC_FJ_ALL_S_GATEWAYES, SIG_BAC_FJ_ALL_S_GATEWAYES);
      mExternal.CreateFJObject(currentID, currentID++, -1, true, true, true, SIG_BAC_FJ_ALL_S_ERROR, SIG_BAC_FJ_ALL_S_ERROR);
      mExternal.CreateFJObject(currentID, currentID++, -1, true, true, true, SIG_BAC_FJ_ALL_S_ERRORCODE, SIG_BAC_FJ_ALL_S_ERRORCODE);
      mExternal.CreateFJObject(currentID, currentID++, -1, true, true, false, SIG_BAC_FJ_ALL_C_ONOFF, SIG_BAC_FJ_ALL_C_ONOFF);
      mExternal.CreateFJObject(currentID, currentID++, -1, true, true, false, SIG_BAC_FJ_ALL_C_MODE, SIG_BAC_FJ_ALL_C_MODE);
      mExternal.CreateFJObject(currentID, currentID++, -1, true, true, false, SIG_BAC_FJ_ALL_C_FANSPEED, SIG_BAC_FJ_ALL_C_FANSPEED);
      mExternal.CreateFJObject(currentID, currentID++, -1, true, true, false, SIG_BAC_FJ_ALL_C_SETPOINT, SIG_BAC_FJ_ALL_C_SETPOINT);
      mExternal.CreateFJObject(currentID, currentID, -1, true, true, false, SIG_BAC_FJ_ALL_S_DISABLE, SIG_BAC_FJ_ALL_S_DISABLE);
    }
    #endregion

    /// <summary>
    /// Internal visible columns are listed first; external indexes are offset by the internal
    /// column count so they match grid positions.
    /// </summary>
    public override List<int> GetListVisibleCols()
    {
      var visibleCols = new List<int>();
      int columnOffset = 0;
      mInternal.GetVisibleColumns(visibleCols, columnOffset);
      columnOffset += mInternal.ColumnsCount;
      mExternal.GetVisibleColumns(visibleCols, columnOffset);
      return visibleCols;
    }

    /// <summary>
    /// ConversionsEnabled returns false for this project, so the list comes back empty.
    /// </summary>
    public override List<DataGridViewColumn> GetSpecificColumnHeaders()
    {
      var columnHeaders = new List<DataGridViewColumn>();
      if (ConversionsEnabled())
      {
        columnHeaders.AddRange(JalvirixConversion.GetColumnHeaders());
      }
      return columnHeaders;
    }

    /// <summary>
    /// The control is cast to Form; passing anything else throws.
    /// </summary>
    public override void LoadInternalConfigOptions(Control _form)
    {
      // Load bacnet protocol options
      mInternal.LoadFormOptions((Form)_form);
    }

    /// <summary>
    /// The stored communication object is passed along, so InitializeExternalComms should run
    /// first.
    /// </summary>
    public override void LoadExternalConfigOptions(Control _form)
    {
      frmExternalFj frmExternal = (frmExternalFj)_form;
      mExternal.LoadFormOptions(frmExternal, _mComm);
    }

    /// <summary>
    /// Stores the communication object for later use and gives the FJ form the license limits
    /// currently set on the external protocol.
    /// </summary>
    public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
    {
      frmExternalFj tempForm = (frmExternalFj)frmExternal;
      _mComm = commObject;
      tempForm.InitializeComms(_mComm);
      tempForm.InitializeLicense(mExternal.MaxIndoorUnits, mExternal.MaxOutdoorUnits);
    }


    /// <summary>
    /// Writability is decided by the protocol object at that config position.
    /// </summary>
    public override bool CheckWriteEnabledInternal(int index)
    {
      return mInternal.GetWriteEnabled(index);
    }

    public override bool CheckWriteEnabledExternal(int index)
    {
      return mExternal.GetWriteEnabled(index);
    }

    /// <summary>
    /// Hides the auto-enumeration button, subscribes automatic naming changes, and syncs the
    /// checkbox and default-name flag with the stored setting.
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
    /// Trend logs are checked before schedules, and a trend log update returns immediately, so
    /// schedules are not checked in the same call.
    /// </summary>
    public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
    {
      changeMessage = "";
      if ((mInternal.TrendLogs.Count > 0) && (mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects)))
      {
        changeMessage = Protocols.BAC.Internal.Resources.message_trendLogsModified;
        return true;
      }
      else if ((mInternal.Schedules.Count > 0) && (mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects)))
      {
        changeMessage = Protocols.BAC.Internal.Resources.message_schedulesModified;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Applies the checkbox to the naming settings and regenerates each object's name from its unit
    /// and signal. The last argument is true when automatic naming is being turned off.
    /// </summary>
    public void UpdateAutoBacName(object sender, EventArgs e)
    {
      CheckBox chk = (CheckBox)sender;
      mInternal.AutoBacName = chk.Checked;
      mInternal.UseDefaultName = mInternal.AutoBacName;
      // The same unit lookup as in PopulateSignalsGridView is used, so outdoor signals get OU
      // names and signals without a unit get general names.
      for (int i = 0; i < mInternal.BacObjects.Count; i++)
      {
        var selectedUnit = mExternal.AirUnits.Find(x => x.Index == mExternal.FjObjects[i].AirUnitID);
        int outdoorIndex = -1;
        if (selectedUnit != null && !selectedUnit.IsIndoor)
        {
          outdoorIndex = selectedUnit.Index;
        }
        if (chk.Checked)
        {
          mInternal.SetThisBACName(i, GetBACNameFromIndex(selectedUnit, mExternal.FjObjects[i].SignalSpecIndex, outdoorIndex), false);
        }
        else
        {
          mInternal.SetThisBACName(i, GetBACNameFromIndex(selectedUnit, mExternal.FjObjects[i].SignalSpecIndex, outdoorIndex), true);
        }
      }
      UpdateNeedSave(sender, e);
    }

    /// <summary>
    /// The sender carries the start and increment used to number BACnet instances.
    /// </summary>
    public void AutoEnumBacInstance(object sender, EventArgs e)
    {
      AutoEnumStruct enumStruct = (AutoEnumStruct)sender;
      mInternal.AutoEnumBACInstance(enumStruct.StartIndex, enumStruct.Increment);
      UpdateNeedSave(sender, e);
    }

    /// <summary>
    /// Return if the parameter can have multiselection to do copies
    /// </summary>
    /// <param name="columnIndex"></param>
    /// <returns></returns>
    public override bool ColumnAllowMultiChange(int columnIndex)
    {
      // Internal columns ask the internal protocol and external columns ask the external one;
      // columns beyond both blocks allow multi-change.
      bool returnValue = true;
      if (columnIndex < mInternal.ColumnsCount)
      {
        returnValue = mInternal.CheckColumnMultiselect(columnIndex);
      }
      else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
      {
        returnValue = mExternal.CheckColumnMultiselect(columnIndex);
      }

      return returnValue;
    }

    /// <summary>
    /// Check if the object is for a enabled device
    /// </summary>
    /// <param name="objectId">Config order object ID</param>
    /// <returns></returns>
    public override bool IsEnabledObject(int objectId)
    {
      if (mExternal.IsEnabledDevice(mExternal.FjObjects[objectId]))
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Only the internal protocol validates a value; external values are accepted here.
    /// </summary>
    public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
    {
      //Check if value is correct from other bacnet parameters
      if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, false))
      {
        return false;
      }
      return true;
    }

    public override bool IsFixedRows() => true;

    public override bool ImportAvailable() => false;

    public override bool ConversionsEnabled() => false;

    /// <summary>
    /// Exposes the BACnet protocol object itself, not a copy.
    /// </summary>
    public override InternalProtocol GetInternalProtocol()
    {
      return mInternal;
    }

    /// <summary>
    /// An AirUnitID is used directly as a position in AirUnits to decide whether the signal is
    /// indoor or outdoor; general signals keep both indexes at -1.
    /// </summary>
    public override string GetExternalDiagnosticTooltip(int objIndex)
    {
      int ouIndex = -1, iuIndex = -1;

      if (mExternal.FjObjects[objIndex].AirUnitID != -1)
      {
        if (mExternal.AirUnits[mExternal.FjObjects[objIndex].AirUnitID].IsIndoor)
        {
          iuIndex = mExternal.FjObjects[objIndex].AirUnitID;
        }
        else
        {
          ouIndex = mExternal.FjObjects[objIndex].AirUnitID;
        }
      }

      return IntesisFj.GetSignalAllowedValues(mExternal.FjObjects[objIndex].SignalIndex, iuIndex, ouIndex);
    }

    /// <summary>
    /// Indoor signals pass their unit ID and spec index. Other signals pass their unit ID as the
    /// outdoor index, so a general signal with AirUnitID -1 reaches the general table.
    /// </summary>
    public override string GetInternalDiagnosticTooltip(int objIndex)
    {
      if (mExternal.FjObjects[objIndex].IsIndoorSignal)
      {
        return GetAllowedValues(mExternal.FjObjects[objIndex].AirUnitID, -1, mExternal.FjObjects[objIndex].SignalSpecIndex);
      }

      return GetAllowedValues(-1, mExternal.FjObjects[objIndex].AirUnitID, mExternal.FjObjects[objIndex].SignalIndex);
    }

    /// <summary>
    /// Update only the BBMD table for the BACnet because it has changed
    /// </summary>
    /// <param name="ip">Setted ip read from modbus</param>
    /// <param name="isDhcp">Setted true if dhcp read from modbus</param>
    public override bool ChangedIPDetected(string ip, bool isDhcp)
    {
      // Only the BBMD address is updated, and the result is true in every case.
      mInternal.UpdateBBMDIP(ip, isDhcp);
      return true;
    }

    public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
    {
      return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
    }

    public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
    {
      return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
    }

    //Validate single cell
    public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
    {
      // The grid column decides which protocol checks the value; external columns are shifted to
      // the external block's own numbering, and columns beyond both blocks are accepted.
      errorMessage = "";
      RowValidation validation;
      if (colIndex < mInternal.ColumnsCount)
      {
        return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validation);
      }
      else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
      {
        return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validation);
      }

      return true;
    }

    /// <summary>
    /// Only the BACnet protocol adds a worksheet to the export workbook.
    /// </summary>
    internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
    {
      mInternal.GetExcelSheet(_workBookClosed);
      return;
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
    /// The sender holds the units as loaded and Args[0] the units after migration. Copies of the
    /// new units are stored, the signals are rebuilt, and user edits are moved across by matching
    /// each old unit to its new counterpart.
    /// </summary>
    private void RecreateSignalsFromLegacy(object sender, MyEventArgs e)
    {
      List<FjAirUnit> oldUnits = (List<FjAirUnit>)sender;
      var newUnits = (List<FjAirUnit>)e.Args[0];
      mExternal.AirUnits = new List<FjAirUnit>();
      foreach (FjAirUnit unit in newUnits)
      {
        mExternal.AirUnits.Add(new FjAirUnit(unit));
      }

      // Conversions are reset before rebuilding, because new objects refer to operations by ID.
      InitializeConversions();

      //Save modified signal parameters
      List<BACNetSrvObject> userSignals = mInternal.BacObjects.ToList();
      var userFJobj = mExternal.FjObjects.ToList();

      //Initialize fault signals, general signals and see what to do with the current units
      InitializeUnitsConfig();

      // The old unit list is needed because the saved signals' AirUnitIDs refer to positions in
      // it.
      RestoreUserConfigLegacy(userSignals, userFJobj, oldUnits, newUnits);
    }

    /// <summary>
    /// For each saved signal, the old unit is found by position and the new unit by identical
    /// description, enabled state, IDs and type. The new object with the same signal indexes is
    /// updated, or, when no new unit matches, the one with the old AirUnitID.
    /// </summary>
    private void RestoreUserConfigLegacy(List<BACNetSrvObject> _userBACObjects, List<FJObject> _userFJObjects, List<FjAirUnit> oldUnits, List<FjAirUnit> newUnits)
    {
      for (int i = 0; i < _userBACObjects.Count; i++)
      {
        //Check if the object unit still exists
        FjAirUnit oldUnit;
        FjAirUnit newUnit = null;
        int tmpId = _userFJObjects[i].AirUnitID;
        if (tmpId != -1)
        {
          // AirUnitID is treated as a position in oldUnits.
          oldUnit = oldUnits[tmpId];
          newUnit = newUnits.Find(x => x.Description == oldUnit.Description && x.Enabled == oldUnit.Enabled && x.RefrigID == oldUnit.RefrigID &&
                x.UnitID == oldUnit.UnitID && x.IsIndoor == oldUnit.IsIndoor);
        }

        //Find value on new table
        int idxConfigtoModify;
        if (newUnit != null)
        {
          // The indoor flag is also compared, so an indoor and an outdoor signal with the same
          // numbers cannot be swapped.
          idxConfigtoModify = mExternal.FjObjects.FindIndex(x => x.AirUnitID == newUnit.Index && x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex &&
                                                                  x.SignalIndex == _userFJObjects[i].SignalIndex && x.IsIndoorSignal == _userFJObjects[i].IsIndoorSignal);
        }
        else
        {
          idxConfigtoModify = mExternal.FjObjects.FindIndex(x => x.AirUnitID == _userFJObjects[i].AirUnitID && x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex &&
                                                                  x.SignalIndex == _userFJObjects[i].SignalIndex && x.IsIndoorSignal == _userFJObjects[i].IsIndoorSignal);
        }

        if (idxConfigtoModify != -1)
        {
          // Only activity, name, relinquish default, COV and notification settings are carried
          // over; instance, type and states come from the rebuilt object.
          BACNetSrvObject tempBacNewObj = mInternal.BacObjects[idxConfigtoModify];
          tempBacNewObj.Active = _userBACObjects[i].Active;
          tempBacNewObj.Name = _userBACObjects[i].Name;
          tempBacNewObj.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
          tempBacNewObj.Cov = _userBACObjects[i].Cov;
          tempBacNewObj.NcConfig = _userBACObjects[i].NcConfig;
          mInternal.BacObjects[idxConfigtoModify] = tempBacNewObj;
        }
      }
    }

    /// <summary>
    /// Resets conversions and state texts to their defaults, then rebuilds all signals and
    /// reapplies saved user settings by unit and signal index.
    /// </summary>
    public override void RecreateSignals(Version projVersion)
    {
      InitializeConversions();
      InitializeStateTexts();

      //Save modified signal parameters
      List<BACNetSrvObject> userSignals = mInternal.BacObjects.ToList();
      var userFJobj = mExternal.FjObjects.ToList();

      //Initialize fault signals, general signals and see what to do with the current units
      InitializeUnitsConfig();

      RestoreUserConfig(userSignals, userFJobj);
    }

    /// <summary>
    /// Rebuilds the multistate and binary state text tables. Their index numbers are the state
    /// indexes passed by the Create*Signals methods; for example, the fan speed objects use
    /// multistate 0 and the on/off objects use binary 1.
    /// </summary>
    private void InitializeStateTexts()
    {
      //Parameters of multistates
      mInternal.MultiStateValues.Clear();
      mInternal.BinaryStateValues.Clear();
      // The second argument is the number of states and must equal the length of the text array.
      mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(0, 7, new string[]{"Low",
                          "High", "Med", "Auto", "Quiet", "Med-Low", "Med-High"}, ""));
      mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(1, 5, new string[]{"Cool",
                          "Heat", "Fan", "Dry", "Auto"},""));
      // Table 2, used by the remote control prohibition objects, has 65 states.
      mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(2, 65, new string[]{"-/-/-/-/-/-/-",
                          "-/-/-/-/-/-/FL", "-/-/-/-/-/ON/-", "-/-/-/-/-/ON/FL","-/-/-/-/OP/-/-","-/-/-/-/OP/-/FL","-/-/-/-/OP/ON/-",
                          "-/-/-/-/OP/ON/FL", "-/-/-/MD/-/-/-", "-/-/-/MD/-/-/FL","-/-/-/MD/-/ON/-","-/-/-/MD/-/ON/FL","-/-/-/MD/OP/-/-",
                          "-/-/-/MD/OP/-/FL","-/-/-/MD/OP/ON/-", "-/-/-/MD/OP/ON/FL", "-/-/TP/-/-/-/-", "-/-/TP/-/-/-/FL",
                          "-/-/TP/-/-/ON/-", "-/-/TP/-/-/ON/FL","-/-/TP/-/OP/-/-","-/-/TP/-/OP/-/FL","-/-/TP/-/OP/ON/-","-/-/TP/-/OP/ON/FL",
                          "-/-/TP/MD/-/-/-", "-/-/TP/MD/-/-/FL","-/-/TP/MD/-/ON/-","-/-/TP/MD/-/ON/FL","-/-/TP/MD/OP/-/-",
                          "-/-/TP/MD/OP/-/FL","-/-/TP/MD/OP/ON/-","-/-/TP/MD/OP/ON/FL", "-/TR/-/-/-/-/-", "-/TR/-/-/-/-/FL",
                          "-/TR/-/-/-/ON/-", "-/TR/-/-/-/ON/FL","-/TR/-/-/OP/-/-","-/TR/-/-/OP/-/FL","-/TR/-/-/OP/ON/-","-/TR/-/-/OP/ON/FL",
                          "-/TR/-/MD/-/-/-", "-/TR/-/MD/-/-/FL","-/TR/-/MD/-/ON/-","-/TR/-/MD/-/ON/FL","-/TR/-/MD/OP/-/-",
                          "-/TR/-/MD/OP/-/FL","-/TR/-/MD/OP/ON/-","-/TR/-/MD/OP/ON/FL", "-/TR/TP/-/-/-/-", "-/TR/TP/-/-/-/FL",
                          "-/TR/TP/-/-/ON/-", "-/TR/TP/-/-/ON/FL","-/TR/TP/-/OP/-/-","-/TR/TP/-/OP/-/FL","-/TR/TP/-/OP/ON/-",
                          "-/TR/TP/-/OP/ON/FL", "-/TR/TP/MD/-/-/-", "-/TR/TP/MD/-/-/FL","-/TR/TP/MD/-/ON/-","-/TR/TP/MD/-/ON/FL",
                          "-/TR/TP/MD/OP/-/-", "-/TR/TP/MD/OP/-/FL","-/TR/TP/MD/OP/ON/-","-/TR/TP/MD/OP/ON/FL","ALL/-/-/-/-/-/-"},""));
      mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(3, 5,
                    new string[]{"1", "2", "3", "4", "Swing"},""));
      mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(4, 6,
                    new string[]{"1", "2", "3", "4", "5","Swing"},""));
      mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(5, 8,
                    new string[]{"Not Set", "100%", "90%", "80%", "70%", "60%", "50%", "40%"},""));
      mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(6, 16,
                    new string[]{"Not Set", "-/-/E", "-/A/-", "-/A/E", "1/-/-", "1/-/E", "1/A/-", "1/A/E", "2/-/-", "2/-/E", "2/A/-",
                          "2/A/E", "3/-/-", "3/-/E", "3/A/-","3/A/E"}, ""));
      mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(7, 7,
                    new string[]{"Stop", "Level1-Quiet", "Level1-Ability", "Level2-Quiet", "Level2-Ability", "Level3-Quiet",
                          "Level3-Ability"},""));


      mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(8, 4,
                    new string[]{"None", "Master", "Slave", "External"},""));

      // Binary texts are given as the inactive text followed by the active text.
      mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(0, "Not Used",
                "Energy Saving",""));
      mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(1, "Off",
                     "On", ""));
      mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(2, "Normal",
                     "Abnormal", ""));
      mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(3, "Not Exists",
                    "Exists", ""));

      mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(4, "Invalid",
                    "Valid", ""));
      mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(5, "Unsigned",
                    "Signed", ""));
      mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(6, "Reset",
                    "Not Reset", ""));
      mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(7, "Reset",
                    "Set",""));
      mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(8, "Normal", "Stop", ""));
      mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(9, "Normal", "Fault", ""));
    }

    /// <summary>
    /// Clears both object lists and recreates the nine general signals, then each enabled unit's
    /// block in list order, raising a grid refresh and a save mark.
    /// </summary>
    private void InitializeUnitsConfig()
    {
      // Create the object lists
      mInternal.BacObjects.Clear();
      mExternal.FjObjects.Clear();

      //Create 9 general signals for the RTAIR
      CreateBroadcastSignals();

      //Create indoor and outdoor signals based on units
      for (int i = 0; i < mExternal.AirUnits.Count; i++)
      {
        // Disabled units get no signals, and their AirUnitIDs simply do not appear in FjObjects.
        if (mExternal.AirUnits[i].Enabled)
        {
          CreateUnitSignals(mExternal.AirUnits[i]);
        }
      }

      // Update signal grid
      UpdateSignalsGridView(string.Empty, new EventArgs());

      // Update project not saved indicator
      UpdateNeedSave(string.Empty, new EventArgs());
    }

    /// <summary>
    /// Inserts the nine general signals at configIDOffset unless signals with AirUnitID -1 already
    /// exist, so calling it twice adds them only once.
    /// </summary>
    public void CreateBroadcastSignals(int configIDOffset = 0)
    {
      // Existing general signals are detected by unit ID -1 on the FJ side.
      if (mExternal.FjObjects.Where(x => x.AirUnitID == -1).ToList().Count == 0)
      {
        //Calculate how many signals we need
        int numToAdd = 9; //There are 9 'general' signals for RTAIR

        //Preload adding numtoadd or numtoremove
        mInternal.IncrementIdxConfig(configIDOffset - 1, numToAdd);
        // Both protocols are shifted by nine from the offset so the general block fits without
        // duplicate config IDs.
        mExternal.IncrementIdxConfig(configIDOffset - 1, numToAdd);

        CreateGeneralSignalsWithParams(configIDOffset);

        //Order the lists (Fj list its already ordered)
        mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
        mExternal.FjObjects = mExternal.FjObjects.OrderBy(o => o.ConfigID).ToList();
      }
    }

    /// <summary>
    /// Copies user settings from the snapshots onto the first new object with the same AirUnitID,
    /// SignalSpecIndex and SignalIndex; unmatched snapshot entries are ignored.
    /// </summary>
    private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<FJObject> _userFJObjects)
    {
      for (int i = 0; i < _userBACObjects.Count; i++)
      {
        //Find value on new table
        int idxConfigtoModify = mExternal.FjObjects.FindIndex(x => x.AirUnitID == _userFJObjects[i].AirUnitID &&
                                     x.SignalSpecIndex == _userFJObjects[i].SignalSpecIndex && x.SignalIndex == _userFJObjects[i].SignalIndex);
        // The modified object is written back to its list slot after its fields are changed.
        if (idxConfigtoModify != -1)
        {
          //Modify attributes
          BACNetSrvObject tempBacNewObj = mInternal.BacObjects[idxConfigtoModify];
          tempBacNewObj.Active = _userBACObjects[i].Active;
          tempBacNewObj.Name = _userBACObjects[i].Name;
          tempBacNewObj.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
          tempBacNewObj.Cov = _userBACObjects[i].Cov;
          tempBacNewObj.NcConfig = _userBACObjects[i].NcConfig;
          mInternal.BacObjects[idxConfigtoModify] = tempBacNewObj;
        }
      }
    }

    /// <summary>
    /// Resets the project conversions to the three default operations and one remapping. Operation
    /// ID 2 is the LUT_REMAP used by the filter reset command created in CreateIndoorSignals.
    /// </summary>
    private void InitializeConversions()
    {
      //Parameters of conversions
      mOperations.Clear();
      mFilters.Clear();
      mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, 3, 1, 0, 0));
      mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.ARITH, -3, 1, 0, 0));
      mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 0, 0, 0, 0));
      mRemappings.Clear();
      // The remapping is built with the input values 0 and 1 and the output values 1 and 0.
      mRemappings.Add(JalvirixConversion.CreateRemapping(0, 2, 0, 0, new float[] { 0, 1 }, new float[] { 1, 0 }));
    }

    /// <summary>
    /// Resetting consumption is offered only when consumption is enabled and its restart option is
    /// set.
    /// </summary>
    internal override bool GetEnabledResetConsumptions()
    {
      return mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.EnableRestartConsumption;
    }

    /// <summary>
    /// When hiding is on, a row is visible only if its device is enabled and its BACnet object is
    /// active; otherwise every row is shown.
    /// </summary>
    internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
    {
      if (HideDisabledRows)
      {
        row.Visible = mExternal.IsEnabledDevice(mExternal.FjObjects[objCfgId]) && mInternal.BacObjects[objCfgId].Active;
      }
      else
      {
        row.Visible = true;
      }
    }

    /// <summary>
    /// Set the Bacnet password to the deafult one to be able to do a test
    /// Not possible to do it blankly.
    /// </summary>
    public override void SetValidPasswordsTest()
    {
      mInternal.Password = "admin";
    }

    public override bool HasGatewayImage => true;

    public override bool HasModelSelector => true;

    public override bool HasGatewayInformation => true;

    public override bool HasSupportedLicenses => true;

    public override bool HasSupportedOrderCodes => true;

    public override string GetImagePath => null;

    /// <summary>
    /// Information text shown for this gateway family.
    /// </summary>
    public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };

    /// <summary>
    /// The license list depends on the platform and comes from the external protocol.
    /// </summary>
    public override string[] GetAvailableLicense(bool isDualTemplate = false) => mExternal.GetAvailableLicense(Platform);

    public override string[] GetOrderCodes(bool isDualTemplate = false) => new string[] { "IN775FGLXXSO000", "IN775FGL00SO000", "IN775FGL00MO000" };
  }
}
