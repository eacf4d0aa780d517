/*
 * Models one infrared signal binding and converts it between XML, a DataGridView row and a signal
 * viewer line. An IrObject is created empty, as a copy, or from a Signal XML node. ToXml writes
 * the same child names the XML constructor reads, so a saved object loads back, except that
 * ConversionID returns as 255 and UseLinkTable as false. GenerateRow looks up GatewayId in a
 * caller-supplied gateway list and brand catalogue to show unit, manufacturer and model text.
 * JalvirixIr holds the signal index constants that IrObject.SignalIndex is compared against, the
 * hint texts and value ranges for those signals, and a table that turns old brand indexes into
 * public brand IDs.
 */
using QuameTix.Protocols.IR.Enums;
using QuameTix.Protocols.IR.Models;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.IR
{
    /// <summary>
    /// Represents one signal bound to an infrared gateway. It round-trips through XML with the
    /// XmlNode constructor and ToXml.
    /// </summary>
    public class IrObject
    {
        /// <summary>
        /// Zero-based index into the gateway list passed to GenerateRow, with -1 meaning no
        /// gateway; the display methods index the list with it directly. It is saved as GwId and
        /// read back with Convert.ToInt16, so it must fit in Int16.
        /// </summary>
        public int GatewayId { get; set; }
        /// <summary>
        /// Saved as idxExternal and read back as Int16. The hex ID in a signal viewer line comes
        /// from SignalIndex through ConstructIrExternalID, not from this property.
        /// </summary>
        public int ExternalID { get; set; }
        /// <summary>
        /// Zero-based. ToXml writes it twice, as the Signal ID attribute and as idxConfig, and only
        /// idxConfig is read back. GenerateRow shows it one-based.
        /// </summary>
        public int ConfigID { get; set; }
        /// <summary>
        /// Neither the XML constructor nor ToXml reads or writes this flag, so only the copy
        /// constructor carries it over.
        /// </summary>
        public bool UseLinkTable { get; set; }
        /// <summary>
        /// The parameterless constructor starts both lists empty. ToXml and the copy constructor
        /// use them without a null check, so they must not be null.
        /// </summary>
        public List<ConversionId> OperationIDs { get; set; }
        public List<ConversionId> FilterIDs { get; set; }
        /// <summary>
        /// Has no XML element, and the XML constructor sets 255 on every load.
        /// </summary>
        public int ConversionID { get; set; }
        /// <summary>
        /// Saved as the Status attribute of the Virtual element, with IsFixed as its Fixed
        /// attribute.
        /// </summary>
        public bool IsVirtual { get; set; }
        public bool IsFixed { get; set; }
        /// <summary>
        /// Required in XML, and its value also decides IsControl when that element is absent.
        /// </summary>
        public bool IsStatus { get; set; }
        public bool IsControl { get; set; }
        /// <summary>
        /// Matched against the SIG_ constants in JalvirixIr, both to pick a value range and, as the
        /// external ID, to build the hex prefix of a viewer line. Unlike the other IDs it is read
        /// with Convert.ToInt32.
        /// </summary>
        public int SignalIndex { get; set; }
        /// <summary>
        /// Saved and loaded as SignalSpecIndex, and no other code here reads it.
        /// </summary>
        public int SignalSpecIndex { get; set; }

        /// <summary>
        /// Copy constructor. The two ID lists are rebuilt with ToList, so adding to or removing
        /// from the copy's lists leaves the base object's lists unchanged.
        /// </summary>
        public IrObject(IrObject baseObject)
        {
            // A null baseObject throws NullReferenceException here, before any property is set.
            GatewayId = baseObject.GatewayId;
            ExternalID = baseObject.ExternalID;
            ConfigID = baseObject.ConfigID;
            UseLinkTable = baseObject.UseLinkTable;
            // Enumerable.ToList throws ArgumentNullException on a null source, so the base object
            // needs both lists set.
            OperationIDs = System.Linq.Enumerable.ToList(baseObject.OperationIDs);
            FilterIDs = System.Linq.Enumerable.ToList(baseObject.FilterIDs);
            ConversionID = baseObject.ConversionID;
            IsVirtual = baseObject.IsVirtual;
            IsFixed = baseObject.IsFixed;
            IsStatus = baseObject.IsStatus;
            IsControl = baseObject.IsControl;
            SignalIndex = baseObject.SignalIndex;
            SignalSpecIndex = baseObject.SignalSpecIndex;
        }

        /// <summary>
        /// Every number starts at 0 and every flag at false. GatewayId 0 is the first gateway, not
        /// "no gateway", so an unbound object needs GatewayId set to -1.
        /// </summary>
        public IrObject()
        {
            this.OperationIDs = new List<ConversionId>();
            this.FilterIDs = new List<ConversionId>();
        }

        /// <summary>
        /// Each child is found by a relative, case-sensitive name under objectNode, and the names
        /// must match what ToXml writes, such as "idxConfig" but "IdxFilters". Values are read in a
        /// fixed order, so the first bad child stops the load and no object is returned.
        /// </summary>
        public IrObject(XmlNode objectNode)
        {
            // A missing child node throws NullReferenceException, and a number outside Int16 range
            // throws OverflowException. Either one aborts the load.
            this.ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            this.ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            // An object saved with empty lists stores empty text here, and that empty text is what
            // ParseConversionIDs receives.
            this.FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            this.OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            // ConversionID is not written by ToXml, so every loaded object gets 255.
            this.ConversionID = 255;
            // -1 for an unbound gateway parses as a normal Int16.
            this.GatewayId = Convert.ToInt16(objectNode.SelectSingleNode("GwId").InnerText);
            // Convert.ToBoolean accepts "True" or "False" in any letter case. Text such as "1"
            // throws FormatException.
            this.IsStatus = Convert.ToBoolean(objectNode.SelectSingleNode("IsStatus").InnerText);

            // When IsControl is absent, it is taken as the opposite of IsStatus.
            XmlNode isControlNode = objectNode.SelectSingleNode("IsControl");
            // ToXml always writes IsControl, so this fallback only applies to XML that lacks the
            // element.
            if (isControlNode != null)
            {
                this.IsControl = Convert.ToBoolean(isControlNode.InnerText);
            }
            else
            {
                this.IsControl = !this.IsStatus;
            }

            // Read as Int32, so values above 32767 are accepted here, unlike the Int16 fields
            // above.
            this.SignalIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalIndex").InnerText);
            this.SignalSpecIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalSpecIndex").InnerText);

            // When Virtual is absent, both flags are false. When it is present, both the Status
            // and Fixed attributes must exist.
            XmlNode virtualNode = objectNode.SelectSingleNode("Virtual");
            // ToXml always writes the Virtual element, so files it saved take this branch.
            if (virtualNode != null)
            {
                this.IsVirtual = Convert.ToBoolean(virtualNode.Attributes["Status"].Value);
                this.IsFixed = Convert.ToBoolean(virtualNode.Attributes["Fixed"].Value);
            }
            else
            {
                this.IsVirtual = false;
                this.IsFixed = false;
            }
        }

        /// <summary>
        /// Cells are added in this order: config, gateway name, manufacturer, model. The grid's
        /// columns must follow the same order.
        /// </summary>
        internal void GenerateRow(DataGridViewRow row, List<Common_classes.IsIrGateway> gatewaysList, List<IrBrand> brands)
        {
            // Each helper creates a text cell, appends it to row.Cells and marks it read-only, so
            // the row gets four read-only cells and its header set from ConfigID. Any GatewayId
            // other than -1 that is not a valid list index throws ArgumentOutOfRangeException from
            // the gateway lookups.
            PopulateCellConfigID(row);
            PopulateCellGwName(row, gatewaysList);
            PopulateCellManufacturer(row, gatewaysList, brands);
            PopulateCellRcf(row, gatewaysList, brands);
        }

        /// <summary>
        /// GatewayId indexes gwList directly, so it must be -1 or a valid index. Each check guards
        /// the lookup after it, so an unknown brand or model shows "-" instead of throwing.
        /// </summary>
        private void PopulateCellRcf(DataGridViewRow row, List<Common_classes.IsIrGateway> gwList, List<IrBrand> brands)
        {
            // For example, with GatewayId 0 and that gateway's RcfConfig at brand 13 and model 5,
            // the cell shows the Name of the model whose RcfPublicId is 5 in the brand whose Id is
            // 13. A SelectedBrand of -1 is not tested on its own. It falls to the Exists check and
            // shows "-" unless some brand has Id -1.
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            if (this.GatewayId == -1)
                cell.Value = "-";
            else if (gwList[this.GatewayId].RcfConfig.SelectedModel == -1)
                cell.Value = "-";
            else if (!brands.Exists(x => x.Id == gwList[this.GatewayId].RcfConfig.SelectedBrand))
                cell.Value = "-";
            else if (!brands.Find(x => x.Id == gwList[this.GatewayId].RcfConfig.SelectedBrand).Models.Exists(y => y.RcfPublicId == gwList[this.GatewayId].RcfConfig.SelectedModel))
                cell.Value = "-";
            else
                cell.Value = brands.Find(x => x.Id == gwList[this.GatewayId].RcfConfig.SelectedBrand).Models
                    .Find(y => y.RcfPublicId == gwList[this.GatewayId].RcfConfig.SelectedModel).Name;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        /// <summary>
        /// Same guard chain as PopulateCellRcf, but it stops at the brand.
        /// </summary>
        private void PopulateCellManufacturer(DataGridViewRow row, List<Common_classes.IsIrGateway> gwList, List<IrBrand> brands)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            // Unlike PopulateCellRcf, this checks SelectedBrand for -1 and ignores the model, so a
            // row can show a manufacturer next to "-" for the model.
            if (this.GatewayId == -1)
                cell.Value = "-";
            else if (gwList[this.GatewayId].RcfConfig.SelectedBrand == -1)
                cell.Value = "-";
            else if (!brands.Exists(x => x.Id == gwList[this.GatewayId].RcfConfig.SelectedBrand))
                cell.Value = "-";
            else
                cell.Value = brands.Find(x => x.Id == gwList[this.GatewayId].RcfConfig.SelectedBrand).Name;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        private void PopulateCellGwName(DataGridViewRow row, List<Common_classes.IsIrGateway> gatewaysList)
        {
            // A null or empty GatewayName shows only the unit number, such as "Unit 1" for
            // GatewayId 0. Otherwise the name follows, as in "Unit 1 - Hall".
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            // Unit numbers are one-based. For example, GatewayId 2 shows "Unit 3".
            if (this.GatewayId == -1)
                cell.Value = "-";
            else if (!string.IsNullOrEmpty(gatewaysList[this.GatewayId].GatewayName))
                cell.Value = "Unit " + (this.GatewayId + 1) + " - " + gatewaysList[this.GatewayId].GatewayName;
            else
                cell.Value = "Unit " + (this.GatewayId + 1);
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        private void PopulateCellConfigID(DataGridViewRow row)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            // The header shows the zero-based ID and the cell shows it one-based. For example,
            // ConfigID 0 gives header "0" and cell "1".
            row.HeaderCell.Value = ConfigID.ToString();
            cell.Value = (ConfigID + 1).ToString();
            // Right alignment is set only on this cell, so the other three cells keep the grid's
            // default style.
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        /// <summary>
        /// The Signal element is made with xDoc.CreateElement and returned, and this method does
        /// not append it to xDoc. Children are written in this order: idxConfig, idxExternal,
        /// IdxOperations, IdxFilters, GwId, IsStatus, IsControl, SignalIndex, SignalSpecIndex,
        /// Virtual. The XML constructor looks them up by name, so the order does not matter for
        /// loading.
        /// </summary>
        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement objectNode = xDoc.CreateElement("Signal");
            objectNode.SetAttribute("ID", ConfigID.ToString());

            XmlElement node = xDoc.CreateElement("idxConfig");
            node.InnerText = ConfigID.ToString();
            objectNode.AppendChild(node);

            node = xDoc.CreateElement("idxExternal");
            node.InnerText = ExternalID.ToString();
            objectNode.AppendChild(node);

            node = xDoc.CreateElement("IdxOperations");
            // The format is "index,inverted" pairs joined by ";". For example, 5 inverted and 7
            // not inverted give "5,1;7,0". An empty list writes an empty string.
            string opString = "";
            // The separator goes after every pair but the last, so a single entry gives "5,1" with
            // no trailing ";".
            for (int n = 0; n < OperationIDs.Count; n++)
            {
                opString += OperationIDs[n].ConversionIndex;
                if (OperationIDs[n].IsInverted) opString += ",1";
                else opString += ",0";
                if (n != OperationIDs.Count - 1)
                    opString += ";";
            }
            node.InnerText = opString;
            objectNode.AppendChild(node);

            // Uses the same pair format as IdxOperations.
            node = xDoc.CreateElement("IdxFilters");
            string filString = "";
            for (int n = 0; n < FilterIDs.Count; n++)
            {
                filString += FilterIDs[n].ConversionIndex;
                if (FilterIDs[n].IsInverted) filString += ",1";
                else filString += ",0";
                if (n != FilterIDs.Count - 1)
                    filString += ";";
            }
            node.InnerText = filString;
            objectNode.AppendChild(node);

            // CreateInnerTextElement returns the parent element, which is reassigned each time.
            objectNode = XmlUtils.CreateInnerTextElement(objectNode, "GwId", GatewayId.ToString(), xDoc);
            objectNode = XmlUtils.CreateInnerTextElement(objectNode, "IsStatus", IsStatus.ToString(), xDoc);
            objectNode = XmlUtils.CreateInnerTextElement(objectNode, "IsControl", IsControl.ToString(), xDoc);
            objectNode = XmlUtils.CreateInnerTextElement(objectNode, "SignalIndex", SignalIndex.ToString(), xDoc);
            objectNode = XmlUtils.CreateInnerTextElement(objectNode, "SignalSpecIndex", SignalSpecIndex.ToString(), xDoc);

            // The bools are written as "True" or "False", which Convert.ToBoolean in the XmlNode
            // constructor reads back.
            XmlElement vNode = xDoc.CreateElement("Virtual");
            vNode.SetAttribute("Status", IsVirtual.ToString());
            vNode.SetAttribute("Fixed", IsFixed.ToString());
            objectNode.AppendChild(vNode);

            return objectNode;
        }

    }

    /// <summary>
    /// Holds the signal index constants and the helpers for allowed values, value checks and old
    /// brand mapping.
    /// </summary>
    public static class JalvirixIr
    {
        /// <summary>
        /// Each SIG_ value is a signal index that is matched against IrObject.SignalIndex in the
        /// switches below. It also becomes the 8-digit hex viewer ID, so SIG_ONOFF 1 gives
        /// "00000001".
        /// </summary>
        public const int SIG_ONOFF = 1;

        public const int SIG_MODE = 4;

        public const int SIG_FANSPEED = 5;

        public const int SIG_VANEPOS_UD = 8;

        public const int SIG_VANEPOS_LR = 9;

        public const int SIG_SETPOINT = 11;

        /// <summary>
        /// As a viewer ID, 233 becomes "000000E9".
        /// </summary>
        public const int SIG_AMBTEMP_S = 233;

        public const int SIG_HUMIDTY = 308;

        public const int SIG_OPTIME = 29;

        public const int SIG_ERRORBIT = 242;

        public const int SIG_ERRORCODE = 243;

        public const int SIG_RCF_ID = 305;

        public const int SIG_RCF_VERSION = 304;

        public const int SIG_RCF_CRC = 306;

        /// <summary>
        /// Several of these constants share the value 400, so comparing against one of them matches
        /// all the others too.
        /// </summary>
        public const int SIG_CONTROL_DIS = 400;

        /// <summary>
        /// Because the value is shared, no switch can use two of these as separate case labels,
        /// since C# rejects duplicate case values.
        /// </summary>
        public const int SIG_REMOTE_DIS = 400;

        public const int SIG_VANEPULSE_UD = 400;

        public const int SIG_VANEPULSE_LR = 400;

        public const int SIG_AUTOMODE = 400;

        /// <summary>
        /// From here the values run one apart, from 401 through 420, so each of these constants is
        /// distinct.
        /// </summary>
        public const int SIG_BAUDRATE = 401;

        public const int SIG_MBS_ADDRESS = 402;

        public const int SIG_DEV_DEFINITION = 403;

        public const int SIG_SWVERSION = 404;

        public const int SIG_BLCK_SENDINGS = 405;

        public const int SIG_RESET = 406;

        public const int SIG_PARROTMODE = 407;

        public const int SIG_RGBCRITERIA = 408;

        public const int SIG_RGBINTESITY = 409;

        public const int SIG_SERIAL = 410;

        public const int SIG_FANSPEED_COUNT = 411;

        public const int SIG_SETPOINT_MAX = 412;

        public const int SIG_SETPOINT_MIN = 413;

        public const int SIG_STARTUP_RSTOP = 414;

        public const int SIG_STARTUP_ONOFF = 415;

        public const int SIG_STARTUP_OPMODE = 416;

        public const int SIG_STARTUP_FANSPEED = 417;

        public const int SIG_STARTUP_SETPOINT = 418;

        public const int SIG_STARTUP_VANE_UD = 419;

        public const int SIG_STARTUP_VANE_LR = 420;

        public const int INVALID_SLAVE_ADRR = 65278;

        internal static object GetMasterSlaveText(bool isMaster)
        {
            if (isMaster)
            {
                return "Master";
            }
            else
            {
                return "Slave";
            }
        }

        /// <summary>
        /// Nine entries, with AUTO at index 0 and SWING at index 8.
        /// </summary>
        internal static object[] GetVanesValues()
        {
            // The list index equals the displayed value for AUTO through "7". SWING, however, sits
            // at index 8 while GetVanesValueToConfigFile writes it as 10, so for SWING the list
            // index and the saved value differ.
            return new object[] { "AUTO", "1", "2", "3", "4", "5", "6", "7", "SWING" };
        }

        internal static object[] GetExternalLedValues()
        {
            // Three entries at indexes 0 to 2, in the order off, on, blinking.
            return new object[] { "OFF", "ON", "Blinking only on change" };
        }

        /// <summary>
        /// Gives the hint text for the signal grid. Unlisted signals get an empty string.
        /// </summary>
        internal static string GetSignalAllowedValues(int signalIndex)
        {
            // SIG_VANEPOS_UD and SIG_VANEPOS_LR share one hint, and SIG_OPTIME shares the 0..65535
            // hint with the three RCF signals.
            switch (signalIndex)
            {
                case JalvirixIr.SIG_ONOFF:
                    return "0-Off; 1-On";
                case JalvirixIr.SIG_MODE:
                    return "0-Auto; 1-Heat; 2-Dry; 3-Fan; 4-Cool";
                case JalvirixIr.SIG_FANSPEED:
                    return "0-Auto; 1-FS1; … 10-FS10";
                case JalvirixIr.SIG_VANEPOS_UD:
                case JalvirixIr.SIG_VANEPOS_LR:
                    return "0-Stop; 1-POS1; … 9-POS9; 10-Swing";
                case JalvirixIr.SIG_SETPOINT:
                    return "ºC";
                case JalvirixIr.SIG_ERRORBIT:
                    return "0-NoError; 1-Error";
                case JalvirixIr.SIG_ERRORCODE:
                    return "0-NoError; -4-Init; -15-InternalError; -17-RcfWrongCRC";
                case JalvirixIr.SIG_AMBTEMP_S:
                    return "ºC";
                case JalvirixIr.SIG_HUMIDTY:
                    // The range is in tenths of a percent, so 455 stands for 45.5 %.
                    return "0..1000 (0..100%)";
                case JalvirixIr.SIG_OPTIME:
                case JalvirixIr.SIG_RCF_VERSION:
                case JalvirixIr.SIG_RCF_ID:
                case JalvirixIr.SIG_RCF_CRC:
                    return "0..65535";
                default:
                    return "";
            }
        }

        /// <summary>
        /// SWING is always written as 10, matching "10-Swing" in GetSignalAllowedValues. Any other
        /// vane value is written as its enum integer.
        /// </summary>
        internal static int GetVanesValueToConfigFile(StatusVanes vanes)
        {
            // SWING gives 10 whatever its enum number is. Any other member is cast, so its enum
            // number is what the file holds.
            if (vanes == StatusVanes.SWING)
                return 10;
            else
                return (int)vanes;
        }
        /// <summary>
        /// The external ID is just the signal index.
        /// </summary>
        internal static int ConstructIrExternalID(IrObject associatedObject)
        {
            // Two objects with the same SignalIndex get the same external ID, whatever their
            // gateway or config.
            return associatedObject.SignalIndex;
        }

        /// <summary>
        /// Checks value with TypeUtils.CheckInteger against a range chosen by the object's signal.
        /// On success it formats "HEXID=value" from the parsed integer, not from the original text.
        /// </summary>
        public static string CreateSignalViewerLineNoPrefix(IrObject irObject, string value)
        {
            try
            {
                string result = "";
                int intval = 0;
                // The ID is uppercase hex padded to 8 digits. For example, SIG_SETPOINT 11 gives
                // "0000000B" and SIG_RCF_ID 305 gives "00000131".
                string extID = Convert.ToInt32(JalvirixIr.ConstructIrExternalID(irObject)).ToString("X");
                extID = extID.PadLeft(8, '0');
                // The output is "ID=value" when CheckInteger accepts the value within the given
                // bounds. A rejected value or an unlisted signal returns an empty string.
                switch (irObject.SignalIndex)
                {
                    // Each case passes a lower and an upper bound to CheckInteger. For SIG_ONOFF
                    // these are 0 and 1, which match the "0-Off; 1-On" hint.
                    case JalvirixIr.SIG_ONOFF:
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 0, 1))
                            result = extID + '=' + intval.ToString();
                        break;
                    case JalvirixIr.SIG_MODE:
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 0, 4))
                            result = extID + '=' + intval.ToString();
                        break;
                    // Bounds 0 and 10 cover 0 for Auto plus FS1 to FS10 from the hint.
                    case JalvirixIr.SIG_FANSPEED:
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 0, 10))
                            result = extID + '=' + intval.ToString();
                        break;
                    // Both vane axes use the same bounds, 0 and 64.
                    case JalvirixIr.SIG_VANEPOS_UD:
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 0, 64))
                            result = extID + '=' + intval.ToString();
                        break;
                    case JalvirixIr.SIG_VANEPOS_LR:
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 0, 64))
                            result = extID + '=' + intval.ToString();
                        break;
                    case JalvirixIr.SIG_SETPOINT:
                        // For example, "215" for SIG_SETPOINT gives "0000000B=215" when the check
                        // passes.
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 10, 400))
                            result = extID + '=' + intval.ToString();
                        break;
                    case JalvirixIr.SIG_ERRORBIT:
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 0, 1))
                            result = extID + '=' + intval.ToString();
                        break;
                    case JalvirixIr.SIG_ERRORCODE:
                        // This is the only range with negative bounds, -17 to 0. Any integer
                        // inside it passes, not only the codes listed in the hint, so "-3" gives
                        // "000000F3=-3".
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, -17, 0))
                            result = extID + '=' + intval.ToString();
                        break;
                    // Ambient temperature uses bounds 0 and 1000, the same as humidity.
                    case JalvirixIr.SIG_AMBTEMP_S:
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 0, 1000))
                            result = extID + '=' + intval.ToString();
                        break;
                    case JalvirixIr.SIG_HUMIDTY:
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 0, 1000))
                            result = extID + '=' + intval.ToString();
                        break;
                    // Operating time and the three RCF signals share bounds 0 and 65535.
                    case JalvirixIr.SIG_OPTIME:
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 0, 65535))
                            result = extID + '=' + intval.ToString();
                        break;
                    case JalvirixIr.SIG_RCF_VERSION:
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 0, 65535))
                            result = extID + '=' + intval.ToString();
                        break;
                    case JalvirixIr.SIG_RCF_ID:
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 0, 65535))
                            result = extID + '=' + intval.ToString();
                        break;
                    case JalvirixIr.SIG_RCF_CRC:
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out intval, 0, 65535))
                            result = extID + '=' + intval.ToString();
                        break;
                }
                // An unlisted SignalIndex, such as SIG_BAUDRATE or any of the 400-valued signals,
                // matches no case, so result stays empty.
                return result;
            }
            catch
            {
                // Any exception returns the same empty string as a rejected value, so callers
                // cannot tell the two apart.
                return "";
            }
        }

        /// <summary>
        /// Maps an old brand index to a public brand ID. Both -1 and unknown indexes return -1. The
        /// mapping has gaps: index 47 maps to 71 and index 48 maps to 74.
        /// </summary>
        internal static int GetPublicIdFromOldIndex(int selectedBrand)
        {
            // Apart from 0 and 1, the table runs in shifted blocks: 2 to 47 add 24, 48 to 54 add
            // 26, 55 to 60 add 27, 61 to 65 add 28, 66 adds 29, 67 to 74 add 30, and 75 to 82 add
            // 31. For example, 50 gives 76 and 80 gives 111. Public IDs 14 to 23, 25, 72, 73, 81,
            // 88, 94, 96 and 105 are never returned.
            switch (selectedBrand)
            {
                case -1:
                    return -1;
                case 0:
                    return 13;
                case 1:
                    return 24;
                case 2:
                    return 26;
                case 3:
                    return 27;
                case 4:
                    return 28;
                case 5:
                    return 29;
                case 6:
                    return 30;
                case 7:
                    return 31;
                case 8:
                    return 32;
                case 9:
                    return 33;
                case 10:
                    return 34;
                case 11:
                    return 35;
                case 12:
                    return 36;
                case 13:
                    return 37;
                case 14:
                    return 38;
                case 15:
                    return 39;
                case 16:
                    return 40;
                case 17:
                    return 41;
                case 18:
                    return 42;
                case 19:
                    return 43;
                case 20:
                    return 44;
                case 21:
                    return 45;
                case 22:
                    return 46;
                case 23:
                    return 47;
                case 24:
                    return 48;
                case 25:
                    return 49;
                case 26:
                    return 50;
                case 27:
                    return 51;
                case 28:
                    return 52;
                case 29:
                    return 53;
                case 30:
                    return 54;
                case 31:
                    return 55;
                case 32:
                    return 56;
                case 33:
                    return 57;
                case 34:
                    return 58;
                case 35:
                    return 59;
                case 36:
                    return 60;
                case 37:
                    return 61;
                case 38:
                    return 62;
                case 39:
                    return 63;
                case 40:
                    return 64;
                case 41:
                    return 65;
                case 42:
                    return 66;
                case 43:
                    return 67;
                case 44:
                    return 68;
                case 45:
                    return 69;
                case 46:
                    return 70;
                case 47:
                    return 71;
                case 48:
                    return 74;
                case 49:
                    return 75;
                case 50:
                    return 76;
                case 51:
                    return 77;
                case 52:
                    return 78;
                case 53:
                    return 79;
                case 54:
                    return 80;
                case 55:
                    return 82;
                case 56:
                    return 83;
                case 57:
                    return 84;
                case 58:
                    return 85;
                case 59:
                    return 86;
                case 60:
                    return 87;
                case 61:
                    return 89;
                case 62:
                    return 90;
                case 63:
                    return 91;
                case 64:
                    return 92;
                case 65:
                    return 93;
                case 66:
                    return 95;
                case 67:
                    return 97;
                case 68:
                    return 98;
                case 69:
                    return 99;
                case 70:
                    return 100;
                case 71:
                    return 101;
                case 72:
                    return 102;
                case 73:
                    return 103;
                case 74:
                    return 104;
                case 75:
                    return 106;
                case 76:
                    return 107;
                case 77:
                    return 108;
                case 78:
                    return 109;
                case 79:
                    return 110;
                case 80:
                    return 111;
                case 81:
                    return 112;
                case 82:
                    return 113;
                // Any index below -1 or above 82 lands here and returns the same -1 as an unset
                // brand.
                default:
                    return -1;
            }
        }
    }
}
