/*
 * Configures a gateway project that links KNX group objects on the internal side to
 * air-conditioning units on an FJ bus on the external side, with optional energy-meter input from
 * binary inputs or a Modbus master. The constructor creates the KNX HVAC and FJ protocol objects
 * and subscribes to the KNX side's events, including the one that hands a DefaultGA XML node to
 * ParseDefaultGANode; GetInternalXMLNode writes that list back out in the same attribute layout.
 * PreXBLActions prepares a build: it copies enabled KNX objects and their FJ counterparts into
 * parallel lists, builds the conversion table, merges FJ status objects that share a unit and
 * signal index into link-table groups, and rewrites KNX external IDs to the final FJ IDs. The
 * Create*XBLNode methods then delegate to the protocol objects, with CreateExtraXBLNode using the
 * meter helper that PreXBLActions created, while the license methods set unit and object limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Properties;
using SelroTor;

namespace QuameTix.Projects.Internal_KNX.RT_AIR
{
    public partial class JalvirixProjectKNXFJ_RT : IntesisProject
    {
        // PROJECT CONSTANTS
        // Signal indexes
        // KNX to FJ signal indexes
        // ALL TYPE INDOOR UNITS
        private const int SIG_KNX_FJ_ALL_C_GATEWAYES = 0;
        /// <summary>
        /// Indexes in this group number signals that apply to every unit type; the outdoor-unit and
        /// indoor-unit groups below each restart at 0, so an index is only meaningful together with
        /// its group.
        /// </summary>
        private const int SIG_KNX_FJ_ALL_S_GATEWAYES = 1;
        private const int SIG_KNX_FJ_ALL_S_ERROR = 2;
        private const int SIG_KNX_FJ_ALL_S_ERRORCODE = 3;
        private const int SIG_KNX_FJ_ALL_ONOFF = 4;
        private const int SIG_KNX_FJ_ALL_OPMODE_HVAC = 5;
        private const int SIG_KNX_FJ_ALL_OPMODE_ENUM = 6;
        private const int SIG_KNX_FJ_ALL_FANSPEED = 7;
        private const int SIG_KNX_FJ_ALL_FANSPEED_AUTO = 8;
        private const int SIG_KNX_FJ_ALL_SETPOINT = 9;
        private const int SIG_KNX_FJ_ALL_RC_DISABLE = 10;
        // OUTDOOR UNITS
        private const int SIG_KNX_FJ_OU_C_CAPACITYSAVE = 0;
        /// <summary>
        /// Outdoor-unit signals run from 0 to 5, which matches the six counted by COUNT_OU_SIGNALS.
        /// </summary>
        private const int SIG_KNX_FJ_OU_S_CAPACITYSAVE = 1;
        private const int SIG_KNX_FJ_OU_C_FORCEDOFF = 2;
        private const int SIG_KNX_FJ_OU_S_FORCEDOFF = 3;
        private const int SIG_KNX_FJ_OU_S_ERROR = 4;
        private const int SIG_KNX_FJ_OU_S_ERRORCODE = 5;
        // INDOOR UNITS
        private const int SIG_KNX_FJ_IU_S_EXIST = 0;
        /// <summary>
        /// Indoor-unit signals run from 0 to 100. Some of these values are also used below as plain
        /// numbers: 16, 12 and 64 as unit limits in UpdateProjectLicense, and 15, 30, 45, 60 and 64
        /// as range boundaries in GetDefaultGAValue.
        /// </summary>
        private const int SIG_KNX_FJ_IU_C_ONOFF = 1;
        private const int SIG_KNX_FJ_IU_S_ONOFF = 2;
        private const int SIG_KNX_FJ_IU_C_OPMODE_HVAC = 3;
        private const int SIG_KNX_FJ_IU_S_OPMODE_HVAC = 4;
        private const int SIG_KNX_FJ_IU_C_OPMODE_1BYTE = 5;
        private const int SIG_KNX_FJ_IU_S_OPMODE_1BYTE = 6;
        private const int SIG_KNX_FJ_IU_C_MODE_COOLHEAT = 7;
        private const int SIG_KNX_FJ_IU_S_MODE_COOLHEAT = 8;
        private const int SIG_KNX_FJ_IU_C_MODEON_HEAT = 9;
        private const int SIG_KNX_FJ_IU_C_MODEON_COOL = 10;
        private const int SIG_KNX_FJ_IU_C_MODE_AUTO = 11;
        private const int SIG_KNX_FJ_IU_S_MODE_AUTO = 12;
        private const int SIG_KNX_FJ_IU_C_MODE_HEAT = 13;
        private const int SIG_KNX_FJ_IU_S_MODE_HEAT = 14;
        private const int SIG_KNX_FJ_IU_C_MODE_COOL = 15;
        private const int SIG_KNX_FJ_IU_S_MODE_COOL = 16;
        private const int SIG_KNX_FJ_IU_C_MODE_FAN = 17;
        private const int SIG_KNX_FJ_IU_S_MODE_FAN = 18;
        private const int SIG_KNX_FJ_IU_C_MODE_DRY = 19;
        private const int SIG_KNX_FJ_IU_S_MODE_DRY = 20;
        private const int SIG_KNX_FJ_IU_C_FANSPEED_ENUM = 21;
        private const int SIG_KNX_FJ_IU_S_FANSPEED_ENUM = 22;
        private const int SIG_KNX_FJ_IU_C_FANSPEED_SCALE = 23;
        private const int SIG_KNX_FJ_IU_S_FANSPEED_SCALE = 24;
        private const int SIG_KNX_FJ_IU_C_FANSPEEDMH_ENUM = 25;
        private const int SIG_KNX_FJ_IU_S_FANSPEEDMH_ENUM = 26;
        private const int SIG_KNX_FJ_IU_C_FANSPEEDMH_SCALE = 27;
        private const int SIG_KNX_FJ_IU_S_FANSPEEDMH_SCALE = 28;
        private const int SIG_KNX_FJ_IU_C_FANSPEED_LOW = 29;
        private const int SIG_KNX_FJ_IU_S_FANSPEED_LOW = 30;
        private const int SIG_KNX_FJ_IU_C_FANSPEED_MEDLOW = 31;
        private const int SIG_KNX_FJ_IU_S_FANSPEED_MEDLOW = 32;
        private const int SIG_KNX_FJ_IU_C_FANSPEED_MED = 33;
        private const int SIG_KNX_FJ_IU_S_FANSPEED_MED = 34;
        private const int SIG_KNX_FJ_IU_C_FANSPEED_MEDHIGH = 35;
        private const int SIG_KNX_FJ_IU_S_FANSPEED_MEDHIGH = 36;
        private const int SIG_KNX_FJ_IU_C_FANSPEED_HIGH = 37;
        private const int SIG_KNX_FJ_IU_S_FANSPEED_HIGH = 38;
        private const int SIG_KNX_FJ_IU_C_FANSPEED_QUIET = 39;
        private const int SIG_KNX_FJ_IU_S_FANSPEED_QUIET = 40;
        private const int SIG_KNX_FJ_IU_C_FANSPEED_MANAUTO = 41;
        private const int SIG_KNX_FJ_IU_S_FANSPEED_MANAUTO = 42;
        private const int SIG_KNX_FJ_IU_C_VANES_UD_ENUM = 43;
        private const int SIG_KNX_FJ_IU_S_VANES_UD_ENUM = 44;
        private const int SIG_KNX_FJ_IU_C_VANES_UD_SCALE = 45;
        private const int SIG_KNX_FJ_IU_S_VANES_UD_SCALE = 46;
        private const int SIG_KNX_FJ_IU_C_VANES_UD_POS1 = 47;
        private const int SIG_KNX_FJ_IU_S_VANES_UD_POS1 = 48;
        private const int SIG_KNX_FJ_IU_C_VANES_UD_POS2 = 49;
        private const int SIG_KNX_FJ_IU_S_VANES_UD_POS2 = 50;
        private const int SIG_KNX_FJ_IU_C_VANES_UD_POS3 = 51;
        private const int SIG_KNX_FJ_IU_S_VANES_UD_POS3 = 52;
        private const int SIG_KNX_FJ_IU_C_VANES_UD_POS4 = 53;
        private const int SIG_KNX_FJ_IU_S_VANES_UD_POS4 = 54;
        private const int SIG_KNX_FJ_IU_C_VANES_UD_SWING = 55;
        private const int SIG_KNX_FJ_IU_S_VANES_UD_SWING = 56;
        private const int SIG_KNX_FJ_IU_C_VANES_LR_ENUM = 57;
        private const int SIG_KNX_FJ_IU_S_VANES_LR_ENUM = 58;
        private const int SIG_KNX_FJ_IU_C_VANES_LR_SCALE = 59;
        private const int SIG_KNX_FJ_IU_S_VANES_LR_SCALE = 60;
        private const int SIG_KNX_FJ_IU_C_VANES_LR_POS1 = 61;
        private const int SIG_KNX_FJ_IU_S_VANES_LR_POS1 = 62;
        private const int SIG_KNX_FJ_IU_C_VANES_LR_POS2 = 63;
        private const int SIG_KNX_FJ_IU_S_VANES_LR_POS2 = 64;
        private const int SIG_KNX_FJ_IU_C_VANES_LR_POS3 = 65;
        private const int SIG_KNX_FJ_IU_S_VANES_LR_POS3 = 66;
        private const int SIG_KNX_FJ_IU_C_VANES_LR_POS4 = 67;
        private const int SIG_KNX_FJ_IU_S_VANES_LR_POS4 = 68;
        private const int SIG_KNX_FJ_IU_C_VANES_LR_POS5 = 69;
        private const int SIG_KNX_FJ_IU_S_VANES_LR_POS5 = 70;
        private const int SIG_KNX_FJ_IU_C_VANES_LR_SWING = 71;
        private const int SIG_KNX_FJ_IU_S_VANES_LR_SWING = 72;
        private const int SIG_KNX_FJ_IU_C_SETPOINT = 73;
        private const int SIG_KNX_FJ_IU_S_SETPOINT = 74;
        private const int SIG_KNX_FJ_IU_S_AMBTEMP = 75;
        private const int SIG_KNX_FJ_IU_C_KNXAMBTEMP = 76;
        private const int SIG_KNX_FJ_IU_S_ERROR = 77;
        private const int SIG_KNX_FJ_IU_S_ERRORCODE = 78;
        private const int SIG_KNX_FJ_IU_S_EMERGENCY = 79;
        private const int SIG_KNX_FJ_IU_S_FILTERSIGN = 80;
        private const int SIG_KNX_FJ_IU_C_FILTERRESET = 81;
        private const int SIG_KNX_FJ_IU_C_RC_ALL = 82;
        private const int SIG_KNX_FJ_IU_S_RC_ALL = 83;
        private const int SIG_KNX_FJ_IU_C_RC_ONOFF = 84;
        private const int SIG_KNX_FJ_IU_S_RC_ONOFF = 85;
        private const int SIG_KNX_FJ_IU_C_RC_MODE = 86;
        private const int SIG_KNX_FJ_IU_S_RC_MODE = 87;
        private const int SIG_KNX_FJ_IU_C_RC_SETPOINT = 88;
        private const int SIG_KNX_FJ_IU_S_RC_SETPOINT = 89;
        private const int SIG_KNX_FJ_IU_C_THERMOSTATOFF = 90;
        private const int SIG_KNX_FJ_IU_S_THERMOSTATOFF = 91;
        private const int SIG_KNX_FJ_IU_CONSUM_YESTERDAY = 92;
        private const int SIG_KNX_FJ_IU_CONSUM_TODAY = 93;
        private const int SIG_KNX_FJ_IU_CONSUM_TOTAL = 94;
        private const int SIG_KNX_FJ_IU_CONSUM_YESTERDAY_HEAT = 95;
        private const int SIG_KNX_FJ_IU_CONSUM_TODAY_HEAT = 96;
        private const int SIG_KNX_FJ_IU_CONSUM_TOTAL_HEAT = 97;
        private const int SIG_KNX_FJ_IU_CONSUM_YESTERDAY_COOL = 98;
        private const int SIG_KNX_FJ_IU_CONSUM_TODAY_COOL = 99;
        private const int SIG_KNX_FJ_IU_CONSUM_TOTAL_COOL = 100;

        // COUNTERS
        private const int COUNT_OU_SIGNALS = 6;
        private const int COUNT_GENERAL_SIGNALS = 10;


        // VARIABLES /////////////////////////////////////////////////////////////////////////////

        public InternalKnx_Hvac mInternal { get; set; }

        /// <summary>
        /// FJ-side protocol; its FjObjects list is read in step with mInternal.KnxObjects by
        /// position, so both lists must keep the same order and length.
        /// </summary>
        public ExternalFj mExternal { get; set; }

        // Extra importante para algun funcionalidades adicionales
        private ExternalBinaryInputs mExtraBI;
        /// <summary>
        /// Meter helpers are replaced on every PreXBLActions run, and only the one matching the
        /// consumption input mode is created; until then they may be null.
        /// </summary>
        private ExternalMbm mExtraMBM;

        //V6CommObject variables
        private V6CommObject _mComm;

        /// <summary>
        /// Default group addresses keyed by outdoor unit, indoor unit and signal index; it is
        /// filled by ParseDefaultGANode and saved by GetInternalXMLNode only when it is not empty.
        /// </summary>
        List<GroupAddressFJ> defaultGAList;

        // EVENTS /////////////////////////////////////////////////////////////////////////////
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumKNXColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;


        /// <summary>
        /// Wires the KNX side's grid, group-address enumeration and default-GA events to this
        /// project before any XML is parsed, so a DefaultGA node met while parsing reaches
        /// ParseDefaultGANode.
        /// </summary>
        public JalvirixProjectKNXFJ_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm=true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalKnx_Hvac(initializeForm, DptSpecificSelection.COMMON);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumKNXGroupAddress += AutoEnumKNXGroupAddress;
            mInternal.ParseDefaultGANode += ParseDefaultGANode;
            mExternal = new ExternalFj(initializeForm);
            defaultGAList = new List<GroupAddressFJ>();
            OemCodes.Add((int)OEM.JalvirixHome);
        }

        private void AutoEnumKNXGroupAddress(object sender, EventArgs e)
        {
            // The event is raised without a null check, so a handler must be attached before the
            // KNX side raises its enumeration event.
            AutoEnumKNXColMainHandler(sender, e);
        }

        /// <summary>
        /// Expects the sender to be the DefaultGA XML node; each child needs OU, IU, SignalIdx and
        /// GA attributes, the first three numeric. A missing attribute gives a null that throws on
        /// .Value, and a non-numeric value makes Convert.ToInt32 throw FormatException.
        /// </summary>
        private void ParseDefaultGANode(object sender, EventArgs e)
        {
            // The list is replaced rather than appended to, so parsing a second DefaultGA node
            // discards the first.
            defaultGAList = new List<GroupAddressFJ>();
            foreach (XmlNode node in (XmlNode)sender)
            {
                GroupAddressFJ gaFJ = new GroupAddressFJ();
                gaFJ.OU = Convert.ToInt32(node.Attributes["OU"].Value);
                gaFJ.IU = Convert.ToInt32(node.Attributes["IU"].Value);
                gaFJ.signalIdx = Convert.ToInt32(node.Attributes["SignalIdx"].Value);
                gaFJ.groupAddress = node.Attributes["GA"].Value;
                defaultGAList.Add(gaFJ);
            }
        }

        private void UpdateGADefaultCollection(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds a three-level default group address for a signal. The signal index is shifted to
        /// start at 1, then the main and middle groups are chosen from the unit: general signals
        /// use the number directly, outdoor units go under 0/1, and indoor units are spread across
        /// middle groups 1 to 5 by their Index.
        /// </summary>
        private string GetDefaultGAValue(int unitIndex, int ouIndex, int signalIdx)
        {
            signalIdx += 1;
            ushort addrKNX;
            // Passing -1 for both unitIndex and ouIndex selects a general signal, whose raw number
            // becomes the address directly.
            if (unitIndex == -1)
            {
                if (ouIndex == -1)
                {
                    addrKNX = (ushort) signalIdx;
                }
                else
                {

                    // Each outdoor unit gets a block of 7 sub-addresses counted from Index 64. For
                    // example, Index 65 with signalIdx 2 gives base 7 and address 0/1/10, since
                    // the index was already raised to 3.
                    int baseOutdoorSignal = (mExternal.AirUnits[ouIndex].Index - SIG_KNX_FJ_IU_S_VANES_LR_POS2) * 7;
                    JalvirixKnx.ConvertStringToKNXAddress($"0/1/{baseOutdoorSignal + signalIdx}", out addrKNX);
                }
            }
            else 
            {
                int idx = mExternal.AirUnits[unitIndex].Index;
                // Indoor units take 15 main groups per middle group for Index below 15, 30, 45 and
                // 60, and all higher indexes fall to middle group 5. For example, Index 20 with
                // signalIdx 4 gives 6/2/5, and Index 62 gives main group 3 in middle group 5.
                if (idx < SIG_KNX_FJ_IU_C_MODE_COOL)
                {
                    JalvirixKnx.ConvertStringToKNXAddress($"{idx+1}/1/{signalIdx}", out addrKNX);
                }
                else if (idx < SIG_KNX_FJ_IU_S_FANSPEED_LOW)
                {
                    JalvirixKnx.ConvertStringToKNXAddress($"{idx + 1-SIG_KNX_FJ_IU_C_MODE_COOL}/2/{signalIdx}", out addrKNX);

                }
                else if (idx < SIG_KNX_FJ_IU_C_VANES_UD_SCALE)
                {
                    JalvirixKnx.ConvertStringToKNXAddress($"{idx + 1 - SIG_KNX_FJ_IU_S_FANSPEED_LOW}/3/{signalIdx}", out addrKNX);
                }
                else if (idx < SIG_KNX_FJ_IU_S_VANES_LR_SCALE)
                {
                    JalvirixKnx.ConvertStringToKNXAddress($"{idx + 1 - SIG_KNX_FJ_IU_C_VANES_UD_SCALE}/4/{signalIdx}", out addrKNX);
                }
                else
                {
                    JalvirixKnx.ConvertStringToKNXAddress($"{idx + 1 - SIG_KNX_FJ_IU_S_VANES_LR_SCALE}/5/{signalIdx}", out addrKNX);
                }
            }
            // Formatting depends on mInternal.UseExtendedAddresses, so the same numeric address
            // can produce different strings when that setting changes.
            return JalvirixKnx.ConvertKNXAddressToString(addrKNX, 3, mInternal.UseExtendedAddresses);
        }

        public override AppId ApplicationID => AppId.FJ_AC_KNX;

        public override bool Serie700Allowed()
        {
            return true;
        }

        public override PlatformGw Platform => PlatformGw.RT_AIR;

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node, false);
        }

        /// <summary>
        /// The DefaultGA element is appended to the caller's node, not to the element returned by
        /// the KNX side, and its attribute names match those read by ParseDefaultGANode so a save
        /// and reload round-trips the list.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            XmlElement internalNode = mInternal.GetXMLProtocol(node, xDoc);

            if (defaultGAList.Count != 0)
            {
                XmlElement defaultGANode = xDoc.CreateElement("DefaultGA");
                foreach (GroupAddressFJ gaFJ in defaultGAList)
                {
                    XmlElement gaElement = xDoc.CreateElement("DefaultGAElement");
                    gaElement.SetAttribute("OU", gaFJ.OU.ToString());
                    gaElement.SetAttribute("IU", gaFJ.IU.ToString());
                    gaElement.SetAttribute("SignalIdx", gaFJ.signalIdx.ToString());
                    gaElement.SetAttribute("GA", gaFJ.groupAddress);
                    defaultGANode.AppendChild(gaElement);
                }
                node.AppendChild(defaultGANode);
            }
            return internalNode;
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
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // Relies on PreXBLActions having created the helper for the current input mode; any
            // mode other than binary inputs is sent to the Modbus helper.
            if (mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS) { return mExtraBI.CreateExternalXBLNode(out extraNode, out messageError, -1); }
            return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError, -1);
        }

        /// <summary>
        /// Prepares every table the build needs and returns false with a resource message if any
        /// step throws, after logging the exception. Changes made before the failing step are kept.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
                // The cleared table is replaced by a new LinkTable further down, once the meter
                // helpers have been set up.
                ProjectLinkTable.ClearTable();
                // Reset first so that CreateConversionsTable only adds Modbus conversions when
                // this run selects Modbus input.
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;

                // Preparamos la estructura para poder importar la medida de consumo desde BI o MBM
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    mExtraBI = new ExternalBinaryInputs();
                    // Creamos la lista de medidores que están "Enabled", con esto crearemos los externalObj y los linkObj necesarios
                    mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
                    var meterIdx = 0;
                    foreach (var energyMeter in mExternal.ConsumptionFunc.Meters)
                    {
                        // Si el EnergyMeter tiene asignadas UNITS se marcará como Enabled
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0)) { energyMeter.Enabled = true; }
                        else { energyMeter.Enabled = false; }
                        // Creamos una copia del EnergyMeter y lo agregamos al Array mExtraBI
                        mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(energyMeter));
                        meterIdx++;
                    }

                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUS)
                {
                    // The Modbus branch only sets the Enabled flags; EnabledMbmObjects starts
                    // empty here and is handed to InitializeExtraMBMStructure later in this
                    // method.
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false);
                    // Creamos la lista de medidores que están "Enabled", con esto crearemos los externalObj y los linkObj necesarios
                    mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
                    var meterIdx = 0;
                    foreach (var energyMeter in mExternal.ConsumptionFunc.Meters)
                    {
                        // Si el EnergyMeter tiene asignadas UNITS se marcará como Enabled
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

                ProjectLinkTable = new LinkTable();

                // Creamos una lista temporal que son los objetos KNX habilitados
                //Hay que hacerlo en este momento porque de aquí saldrá la lista de FJObjects
                mInternal.EnabledKnxObjects = new List<KnxComObject>();
                mExternal.EnabledIndoorUnits = new List<FjAirUnit>();
                mExternal.EnabledOutdoorUnits = new List<FjAirUnit>();
                mExternal.EnabledFJObjects = new List<FJObject>();

                // Para los KNX objetos habilitados creamos una lista donde se aseguran los objetos externos
                // Creando un EnabledKnxObjects iremos teniendo una numeración de los objetos para rellenar la lista de objetosExternos
                for (int x = 0; x < mInternal.KnxObjects.Count; x++)
                {
                    // Only enabled objects are copied, and the FJ object at the same position is
                    // taken with it. Both copies get ExternalID equal to their position in the
                    // enabled lists, so KNX ExternalID n points at EnabledFJObjects[n]; the last
                    // loop depends on this.
                    if (mInternal.KnxObjects[x].Enabled)
                    {
                        KnxComObject temporalKnxObject = new KnxComObject(new KnxComObject(mInternal.KnxObjects[x]));
                        temporalKnxObject.ExternalID = (short)mInternal.EnabledKnxObjects.Count; //Objeto externo en la clase del KNX (objeto interno)
                        mInternal.EnabledKnxObjects.Add(temporalKnxObject);
                        mExternal.EnabledFJObjects.Add(new FJObject(mExternal.FjObjects[x]) { ExternalID = (short)mExternal.EnabledFJObjects.Count });

                    }
                }

                //Creamos la tabla de conversiones
                CreateConversionsTable();


                // Verificar los objetos externos que están en la misma posición para poder unirlos en el linkTable
                foreach (var unit in mExternal.AirUnits)
                {
                    // Tenemos los objetos externos con la misma posición (unidad interna 1, posición 1)
                    var linkGroup = mExternal.EnabledFJObjects.Where(x => x.IsStatus && x.AirUnitID == unit.Index).ToList();
                    // Recorremos las signal indexes que estan lleno de objetos externos
                    foreach (var signalIndex in linkGroup.Select(x => x.SignalIndex).Distinct().ToList())
                    {
                        var grouppedObjects = linkGroup.Where(x => x.SignalIndex == signalIndex && x.IsStatus && x.SignalIndex != -1).ToList();
                        // Recorremos todos los objetos que poseen un IU&OU y Signal idx repetido
                        if (grouppedObjects.Count > 1)
                        {
                            // Creamos los listados de ExtID y ConvID necesarios para añadir al LinkTable
                            var listExtID = new List<int>();
                            var listConvID = new List<int>();
                            // Añadimos todos los objetos
                            foreach (var obj in grouppedObjects)
                            {
                                listExtID.Add(obj.ExternalID); //External obj shared position >>> LinkTable.ExtIDs
                                // ConversionIDs are collected here before the loop below
                                // overwrites them with 255, so the link table keeps the real
                                // conversions.
                                listConvID.Add(obj.ConversionID); //Conversion obj shared position >>> LinkTable.ConversionIDs
                            }
                            //Creamos la información dentro del LinkTable
                            int linkGroupID = ProjectLinkTable.CreateLinkTableCollection((int)LinkTable.TPFILTERTYPE.FIRST, listExtID, listConvID);
                            // Usamos linkGroupID como los objetos comparten el signal index, ConversionID será el privativo, pues el mismo para TODOS (los del linkGroupID)
                            for (int i = 0; i < grouppedObjects.Count; i++)
                            {
                                if (grouppedObjects[i].SignalIndex == signalIndex)
                                {
                                    // Lo mejor por optimización es encontrar el objeto en cuestión y modificar sus propiedades
                                    int idx = mExternal.EnabledFJObjects.FindIndex(x => x.ConfigID == grouppedObjects[i].ConfigID);
                                    if (idx != -1)
                                    {
                                        mExternal.EnabledFJObjects[idx].UseLinkTable = true;
                                        // Every member of the group now carries the link group ID
                                        // as its ExternalID, and ConversionID 255 leaves the
                                        // conversion to the link table entry.
                                        mExternal.EnabledFJObjects[idx].ExternalID = (short)linkGroupID; // Al tener linkgrouped el mismo ID solo hay que poner el del grupo
                                        mExternal.EnabledFJObjects[idx].ConversionID = 255; // El ID no vale por lo que hay que anularlo
                                    }
                                }
                            }
                        }
                    }
                }

                // Runs after link grouping, so the unit arrays are built from the rewritten IDs.
                mExternal.MountUnitsArray();

                // Inicializar estructura de objetos
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS) { mExternal.InitializeExtraBIStructure(ref mExtraBI); }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUS) { mExternal.InitializeExtraMBMStructure(ref mExtraMBM, SIG_KNX_FJ_IU_S_FANSPEED_LOW); }


                // Por último modificar los externalID del KNX para que en la protección apunte a lo que queremos. (lo modificado anteriormente en el externalID del FJ)
                for (int x = 0; x < mInternal.EnabledKnxObjects.Count; x++)
                {
                    var temporalObj = new KnxComObject(mInternal.EnabledKnxObjects[x]);
                    // The KNX object's ExternalID is still the position set in the copy loop, so
                    // it indexes the matching FJ object, whose ExternalID may by now be a link
                    // group ID; ConstructFJExternalID turns that FJ object into the final value.
                    var tmpFjObj = mExternal.EnabledFJObjects[temporalObj.ExternalID];
                    temporalObj.ExternalID = IntesisFj.ConstructFJExternalID(tmpFjObj, false);
                    mInternal.EnabledKnxObjects[x] = temporalObj;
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


        /// <summary>
        /// Rebuilds ActiveConversions from empty and lets the KNX side, the FJ side and, for Modbus
        /// input, the meter helper append to the same list in that order. Exceptions are logged and
        /// not rethrown, so PreXBLActions goes on with whatever was added before the failure.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                if (ExternalExtraProtocol == ExternalExtra_Protocol.MBM) { mExtraMBM.CreateConversionsTable(mFilters, mOperations, ActiveConversions); }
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


        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            //Comprobar si los apartados Internal / External están bien.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }


        /// <summary>
        /// Worked limits: a multi license allows 16 indoor units, an extended license 64, and the
        /// tool license or any other number 4, each with 12 outdoor units. A value that does not
        /// parse as uint gets 64 and 12, the same as extended.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (uint.TryParse(appLicense, out var result))
            {
                switch (result)
                {
                    case (uint)ConstantValues.ApplicationLicense.APP_PRO_MULTI:
                        mExternal.MaxIndoorUnits = SIG_KNX_FJ_IU_S_MODE_COOL;
                        mExternal.MaxOutdoorUnits = SIG_KNX_FJ_IU_S_MODE_AUTO;
                        break;
                    case (uint)ConstantValues.ApplicationLicense.APP_PRO_EXTENDED:
                        mExternal.MaxIndoorUnits = SIG_KNX_FJ_IU_S_VANES_LR_POS2;
                        mExternal.MaxOutdoorUnits = SIG_KNX_FJ_IU_S_MODE_AUTO;
                        break;
                    case (uint)ConstantValues.ApplicationLicense.APP_TOOL_UNBIG:
                        mExternal.MaxIndoorUnits = 4;
                        mExternal.MaxOutdoorUnits = SIG_KNX_FJ_IU_S_MODE_AUTO;
                        break;
                    default:
                        mExternal.MaxIndoorUnits = 4;
                        mExternal.MaxOutdoorUnits = SIG_KNX_FJ_IU_S_MODE_AUTO;
                        break;
                }
            }
            else
            {
                mExternal.MaxIndoorUnits = SIG_KNX_FJ_IU_S_VANES_LR_POS2;
                mExternal.MaxOutdoorUnits = SIG_KNX_FJ_IU_S_MODE_AUTO;
            }
            // Independent of should limit signals
            mInternal.MaxObjects = 10000;
            mExternal.MaxObjects = 10000;
            mInternal.UpdateProjectLicense();
        }

        public override int GetMaxLicense()
        {
            return (int)ConstantValues.ApplicationLicense.APP_PRO_EXTENDED;
        }

        /// <summary>
        /// Counts enabled KNX objects in the full list, so the figure matches the number
        /// PreXBLActions copies into EnabledKnxObjects.
        /// </summary>
        public override int GetActiveSignals()
        {
            var signals = 0;
            foreach (var item in mInternal.KnxObjects)
            {
                if (item.Enabled) { signals++; }
            }
            return signals;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Gives the text for the same license numbers as UpdateProjectLicense but parses as int; a
        /// value that does not parse returns "-" instead of the extended-license text.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (int.TryParse(appLicense, out var result))
            {
                switch (result)
                {
                    case (int)ConstantValues.ApplicationLicense.APP_PRO_MULTI:
                        return "16 Indoor Units / 12 Outdoor Units";
                    case (int)ConstantValues.ApplicationLicense.APP_PRO_EXTENDED:
                        return "64 Indoor Units / 12 Outdoor Units";
                    case (int)ConstantValues.ApplicationLicense.APP_TOOL_UNBIG:
                        return "4 Indoor Units / 12 Outdoor Units";
                    default:
                        return "4 Indoor Units / 12 Outdoor Units";
                }
            }
            return "-";
        }
    }
}
