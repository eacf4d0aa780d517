/*
 * Keeps the configuration of a BACnet server protocol: a list of server objects, the multistate,
 * binary and MAP state tables they point to, and the gateways they belong to. ParseProtocolXML and
 * GetXMLProtocol read and write this state as XML, using the same element names both ways.
 * PopulateRow turns each object into a row of grid cells, one cell per column constant and in that
 * order. CheckAllowedValue and CheckThisRow validate and adjust edited rows, and SaveThisRow
 * writes a row back into BacObjects. The remaining methods build and parse signal-viewer text
 * lines, renumber config IDs, and export a units sheet to Excel.
 */
using ClosedXML.Excel;
using QuameTix;
using QuameTix.Common_classes;
using QuameTix.Forms.Controls;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.BAC.Internal_Array;
using QuameTix.Properties;
using LorriVia;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TextButton;

namespace QuameTix.Protocols.BAC.Internal_Array
{
	/// <summary>
	/// Row cells are tied to objects through the 1-based config ID in column 0, which is converted
	/// back to a BacObjects position by subtracting one. Several lists are not created by the
	/// constructor: EnabledBacObjects, Gateways, Nodes and BacObjectIdTable. They must be assigned
	/// before CheckLicense, FillBacOnbjectAuxTable, GetObjectFromIdTable, CheckBacNetParams or
	/// LoadFormOptions runs, or those methods throw on null.
	/// </summary>
	public class InternalBacArray : InternalProtocol
	{
		/// <summary>
		/// The column indices run from 0 to 13. PopulateRow appends exactly one cell per column in
		/// this order, and GetInternalCols lists the columns in the same order. If any value
		/// changes, both of those and every row.Cells[...] lookup must move together.
		/// </summary>
		public const int _COL_CONFIGID = 0;

		public const int _COL_ENABLED = 1;

		public const int _COL_DESCRIPTION = 2;

		public const int _COL_DEVICEINSTANCE = 3;

		public const int _COL_MACADDR = 4;

		public const int _COL_BACNAME = 5;

		public const int _COL_BACTYPE = 6;

		public const int _COL_BACID = 7;

		public const int _COL_UNITS = 8;

		public const int _COL_NC = 9;

		public const int _COL_MAPVALUE = 10;

		public const int _COL_NUMSTATES = 11;

		public const int _COL_RELDEFAULT = 12;

		public const int _COL_COVINCREMENT = 13;

		public const int MAX_LENGTH_STATETEXT = 24;

		public const int MAX_LENGTH_PWD = 20;

		public const int MAX_TIMEVALUES = 12;

		public const int MAX_EXCEPTIONS = 16;

		/// <summary>
		/// This is the inclusive upper bound of the instance range that CheckAllowedValue accepts
		/// for the instance column, so 0 through 4194302 pass.
		/// </summary>
		public const int MAX_BACINSTANCE = 4194302;

		/// <summary>
		/// The name limit is applied three ways. CheckAllowedValue checks it as a byte length, the
		/// name cell uses it as MaxInputLength, and ExtractObjectInfoFromRow truncates imported
		/// names to it.
		/// </summary>
		public const int MAX_BACNAME_LENGTH = 64;

		/// <summary>
		/// The value 255 serves two roles. It is the description cell's MaxInputLength, and it is
		/// also compared against LutIndex, MapIndex and the state selectors' SelectedIndex as the
		/// value that means "no table", which the code turns into -1 or "-". ConversionID is also
		/// set to it.
		/// </summary>
		public const int MAX_TOTAL_BYTES_DESCRIPTION = 255;

		public const int MAX_TOTAL_BYTES_BAC_DESCRIPTION = 96;

		/// <summary>
		/// GetMyForm replaces this field with a new form on each call, so it only ever refers to
		/// the most recently created form.
		/// </summary>
		private frmInternalBacArray _myForm;

		/// <summary>
		/// InitializeDataColumns builds these column objects once, from the constructor, and
		/// GetInternalCols returns them in column-constant order.
		/// </summary>
		private DataGridViewColumn ch_number;
		private DataGridViewColumn ch_active;
		private DataGridViewColumn ch_description;
		private DataGridViewColumn ch_deviceInstance;
		private DataGridViewColumn ch_macAddress;
		private DataGridViewColumn ch_bacName;
		private DataGridViewColumn ch_bacType;
		private DataGridViewColumn ch_bacID;
		private GroupedComboBoxColumn ch_units;
		private DataGridViewTextButtonColumn ch_nc;
		private DataGridViewTextButtonColumn ch_map;
		private DataGridViewColumn ch_numStates;
		private DataGridViewColumn ch_relDefault;
		private DataGridViewColumn ch_covIncrement;

		/// <summary>
		/// This prototype cell gets its unit items once, in the constructor. PopulateCellUnits
		/// clones it for every row, so each row owns a separate cell that carries the same item
		/// list.
		/// </summary>
		private readonly GroupedComboBoxCell unitsComboBox;

		/// <summary>
		/// This list contains de BACnet server configuration
		/// </summary>
		public List<BACNetSrvObject> BacObjects { get; set; }

		/// <summary>
		/// This list contains de enabled bacnet objects
		/// </summary>
		public List<BACNetSrvObject> EnabledBacObjects { get; set; }

		/// <summary>
		/// Same as bacobjects.
		/// This list is used to preserve BacObjects when changed protocol
		/// </summary>
		public List<BACNetSrvObject> BacObjectsForRestore { get; set; }

		/// <summary>
		/// This list contains the objects that are enabled, and its OID, ordered by OID
		/// </summary>
		public List<BACNetObjectIDStruct> BacObjectIdTable { get; set; }

		/// <summary>
		/// This list contains the bacnet objects for the predefined errros
		/// </summary>
		public List<BACNetSrvObject> ErrorSignals { get; set; }

		/// <summary>
		/// This lists contains the multistates definition
		/// </summary>
		public List<MultiStatesConfigObject> MultiStateValues { get; set; }

		/// <summary>
		/// This list contains the enabled multistates definition
		/// </summary>
		public List<MultiStatesConfigObject> EnabledMultiStateValues { get; set; }

		/// <summary>
		/// This list contains the binary states definition
		/// </summary>
		public List<BinaryStatesConfigObject> BinaryStateValues { get; set; }

		/// <summary>
		/// This list contains the enabled binary states definition
		/// </summary>
		public List<BinaryStatesConfigObject> EnabledBinaryStateValues { get; set; }

		/// <summary>
		/// This list contains the maps tables
		/// </summary>
		public List<BACnetMAPState> MapTables { get; set; }

		/// <summary>
		/// Id to generate when generate an xml. Used to uniquely identify objects 
		/// </summary>
		public int ProcIdGenerator { get; set; }

		/// <summary>
		/// List of gateways
		/// </summary>
		public List<IsIrGateway> Gateways { get; set; }

		/// <summary>
		/// Nodes is not assigned here. LoadFormOptions passes it straight to the form's
		/// InitializeNodes.
		/// </summary>
		public List<NodeTreeView> Nodes { get; set; }

		/// <summary>
		/// SetThisBACName raises this event with a CellModificationModel as the sender and an empty
		/// EventArgs, so handlers must cast the sender to read the column, value, object index and
		/// read-only flag.
		/// </summary>
		public event EventHandler UpdateObjectInDataGridView;

		/// <summary>
		/// These properties expose the column constants as instance members. Switch statements in
		/// this class use the const versions instead, because case labels must be constants.
		/// </summary>
		public int COL_CONFIGID => _COL_CONFIGID;

		/// <summary>
		/// Column of the ON state of checkbox
		/// </summary>
		public int COL_ENABLED => _COL_ENABLED;

		/// <summary>
		/// Column of the description box
		/// </summary>
		public int COL_DESCRIPTION => _COL_DESCRIPTION;

		/// <summary>
		/// Column of the ASCII field containing the name of the BACnet object.
		/// </summary>
		public int COL_BACNAME => _COL_BACNAME;

		/// <summary>
		/// Column with the BACnet type selection combobox
		/// </summary>
		public int COL_BACTYPE => _COL_BACTYPE;

		/// <summary>
		/// Column with instance number
		/// </summary>
		public int COL_BACID => _COL_BACID;

		/// <summary>
		/// Column with gateway index
		/// </summary>
		public int COL_MACADDR => _COL_MACADDR;

		/// <summary>
		/// Column of the unit type combobox
		/// </summary>
		public int COL_UNITS => _COL_UNITS;

		/// <summary>
		/// Column with the selected Notification Class
		/// </summary>
		public int COL_NC => _COL_NC;

		/// <summary>
		/// Column of the On or Off text for binary objects and numeric value for multistate
		/// </summary>
		public int COL_MAPVALUE => _COL_MAPVALUE;

		/// <summary>
		/// Column of the number of states of the object
		/// </summary>
		public int COL_NUMSTATES => _COL_NUMSTATES;

		/// <summary>
		/// Column of the default value,
		/// </summary>
		public int COL_RELDEFAULT => _COL_RELDEFAULT;

		/// <summary>
		/// Column of the cov increment configured for OBJECT_AI,AO,AV
		/// </summary>
		public int COL_COVINCREMENT => _COL_COVINCREMENT;

        public bool IncludeBACDescription { get; set; }

		public override int DebugLevel => 3;

        /// <summary>
        /// These are instance accessors for the length constants, which makes the limits readable
        /// through an object reference.
        /// </summary>
        public int MAX_BACNAME_LEN => InternalBacArray.MAX_BACNAME_LENGTH;

        public int MAX_BACNAME_DESCRIPTION_DELTA_CONTROL => InternalBacArray.MAX_TOTAL_BYTES_DESCRIPTION;

        public int MAX_BACNAME_DESCRIPTION => InternalBacArray.MAX_TOTAL_BYTES_BAC_DESCRIPTION;

        public int ValueMaxBacNameDescription { get; set; }

        /// <summary>
        /// Max number of objects permited, depending on the device
        /// (-1 means no limit)
        /// </summary>
        public int MaxObjects { get; set; } = -1;

		/// <summary>
		/// The default of 14 equals the number of column constants (0 to 13) and the number of
		/// columns returned by GetInternalCols.
		/// </summary>
		public int ColumnsCount { get; set; } = 14;

		/// <summary>
		/// Internal protocol tab name
		/// </summary>
		private readonly string _myTabName = "BACnet Server";

		/// <summary>
		/// Name in the signals viewer for this internal protocol
		/// </summary>
		private readonly string _myPrefix = "BS";

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="initializeForm">Not used</param>
		public InternalBacArray(bool initializeForm = true)
        {
            // Only these lists are created here. Parse methods clear MultiStateValues,
            // BinaryStateValues and MapTables, but ParseBACObjects only appends to BacObjects.
            BacObjects = new List<BACNetSrvObject>();
            BacObjectsForRestore = new List<BACNetSrvObject>();
            MultiStateValues = new List<MultiStatesConfigObject>();
            BinaryStateValues = new List<BinaryStatesConfigObject>();
            MapTables = new List<BACnetMAPState>();
            ErrorSignals = new List<BACNetSrvObject>();
            // This must run before GetInternalCols is called; otherwise the returned list would
            // contain null columns.
            InitializeDataColumns();
            unitsComboBox = new GroupedComboBoxCell();
            // The freshly created cell is replaced by whatever PopulateGroupedUnitsComboBox
            // returns, and that returned cell becomes the prototype cloned per row.
            unitsComboBox = JalvirixBACnet.PopulateGroupedUnitsComboBox(unitsComboBox);
        }

        /// <summary>
        /// No XBL node is created for this protocol
        /// </summary>
        /// <param name="internalNode">Always null</param>
        /// <param name="messageError">Not used</param>
        /// <returns>Always true</returns>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            // The method reports success with a null node and an empty message, so callers must
            // accept a null XBL node for this protocol.
            internalNode = null;
            messageError = "";
            return true;
        }

        internal void ImportObjectFromExcelRow(DataGridViewRow excelRow, int columnOffset, int configId)
        {
            // configId becomes both ConfigID and ExternalID of the new object. The object is
            // appended at the end of BacObjects regardless of that ID, so list position and
            // ConfigID can differ until ReorderIdxConfigs renumbers the list.
            BACNetSrvObject newObject = new BACNetSrvObject(ExtractObjectInfoFromRow(excelRow, columnOffset, configId));
            BacObjects.Add(newObject);
        }

        internal bool CheckLicense(out string errorMessage)
        {
            // A MaxObjects value of -1 disables the limit. The count comes from EnabledBacObjects
            // rather than BacObjects; for example, with MaxObjects 100 and 101 enabled objects,
            // the method returns false and the message ends in "100".
            if ((MaxObjects != -1) && (EnabledBacObjects.Count > MaxObjects))
            {
                errorMessage = Properties.Resources.error_maxObjects + MaxObjects.ToString();
                return false;
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Return true if it's possible to convert the object to a
        /// multi object. This means that two objects must belong to the same RW
        /// category and also must be of the same type (binary or multistate)
        /// </summary>
        /// <param name="firstObjectIndex">First object to check(it will be the multi object)</param>
        /// <param name="objectIndex">The other object to check</param>
        /// <returns>True if it can be converted, false otherwise</returns>
        internal bool CheckConversionMultiAllowed(int firstObjectIndex,int objectIndex)
        {
            // Only the second object is tested for being virtual; the first object's IsVirtual
            // flag is not examined here.
            if (BacObjects[objectIndex].IsVirtual)
            {
                return false;
            }
            // Each object is wrapped in a ConversionObject to obtain its RwMode. Objects whose
            // read/write modes differ cannot be merged.
            ConversionObject confObj1 = new ConversionObject(BacObjects[firstObjectIndex]);
            ConversionObject confObj2 = new ConversionObject(BacObjects[objectIndex]);
            if (confObj1.RwMode != confObj2.RwMode)
            {
                return false;
            }
            // Both objects must agree on IsMultistate, so a multistate object is never combined
            // with a non-multistate one.
            if (BacObjects[firstObjectIndex].IsMultistate != BacObjects[objectIndex].IsMultistate)
            {
                return false;
            }
            return true;
            

        }

        /// <summary>
        /// Check if the BacnetObject parameters are correctly definedm and return error if exists
        /// </summary>
        /// <param name="checkObject">The objedt to be checked</param>
        /// <param name="firstError">Configured index of the firt error detected</param>
        /// <returns>Return error description if some error is detected</returns>
        internal string CheckProjectObjects(BACNetSrvObject checkObject, ref int firstError)
        {
            //BinaryOutput and BinaryValue must have RD 0 or 1 value
            if (JalvirixBACnet.ObjectIsBinary(checkObject))
            {
                // A RelinquishDefault of -1 means no value and skips the check. Otherwise the
                // float's text must parse as an integer 0 or 1. For example, 1 passes, 2 fails,
                // and 0.5 fails because "0.5" is not an integer string.
                if (checkObject.RelinquishDefault != -1)
                {
                    // The float is converted back to text before parsing, so any fractional part
                    // makes int.TryParse fail and is reported as an invalid binary relinquish
                    // default.
                    if (!int.TryParse(checkObject.RelinquishDefault.ToString(), out int rd) ||
                    rd < 0 || rd > 1)
                    {
                        firstError = checkObject.ConfigID;
                        return Internal.Resources.error_invalidRDbin;
                    }
                }
            }
            //MultiStateOutput and MultiStateValue must have RD from 1 to number of states
            else if (JalvirixBACnet.ObjectIsMultistate(checkObject) && JalvirixBACnet.ObjectIsOutput(checkObject))
            {
                // Multistate outputs need a relinquish default between 1 and StatesCount
                // inclusive. With StatesCount 4, a value of 4 passes and 5 or 0 fails. A stored -1
                // also fails, because it is outside the range.
                if (!TypeUtils.CheckUInt16(checkObject.RelinquishDefault.ToString(),out var rd, 1, (ulong)checkObject.StatesCount))
                {
                    firstError = checkObject.ConfigID;
                    return Internal.Resources.error_invalidRDmulti;
                }

            }

            // Only analog objects may carry a COV increment. Every other type must keep the -1
            // "none" value, or the first error is reported as unsupported COV.
            if (!JalvirixBACnet.ObjectIsAnalog(checkObject))
            {
                if (checkObject.Cov != -1)
                {
                    firstError = checkObject.ConfigID;
                    return Internal.Resources.error_covNotSupported;
                }
            }
            // The string "0" means no error was found, and firstError is left unchanged in that
            // case. Callers must compare against "0" rather than test for an empty string.
            return ("0");

        }

        /// <summary>
        /// Parse node configuration whlie loading
        /// </summary>
        /// <param name="node">xml internal node</param>
        internal void ParseProtocolXML(XmlNode node)
        {
            // The state tables are parsed before the objects because ParseBACObjects indexes
            // MultiStateValues when an object has no NumOfStates element. If the objects were
            // parsed first, that lookup would find an empty list and throw.
            XmlNode auxNode = node.SelectSingleNode("MultiStateTextTables");
            ParseMultiStateTables(auxNode);
            auxNode = node.SelectSingleNode("BinaryStateTextTables");
            ParseBinaryStateTables(auxNode);
            auxNode = node.SelectSingleNode("MAPConfiguration");
            ParseMAPStateTables(auxNode);
            // BacObject elements are read as direct children of node, which matches GetXMLProtocol
            // appending them without a wrapper element.
            XmlNodeList _objects = node.SelectNodes("BACnetObject");
            ParseBACObjects(_objects);
        }

        /// <summary>
        /// args optionally carries the row's BacnetType in args[0]. When the type column is
        /// checked, the parsed type is appended to args; if args started empty, it becomes args[0]
        /// for later checks on other columns of the same row. A null args disables every
        /// type-dependent check.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage,out RowValidation error,
                System.Collections.Generic.List<object> args = null)
        {
            errorMessage = "";
            bool boolValue;
            uint uintValue;
            float floatValue;
            List<Type> _typeList;
            BacnetType? internalType;
            // Without a type in args[0], the state-table, relinquish-default and COV checks fall
            // back to format-only validation.
            if ((args != null) && (args.Count > 0))
            {
                internalType = (BacnetType?)args[0];
            }
            else
            {
                internalType = null;
            }
            switch (columnIndex)
            {
                // These columns accept any value here. Config ID and MAC address are read-only
                // cells filled by PopulateRow.
                case _COL_CONFIGID:
                case _COL_DESCRIPTION:
                case _COL_DEVICEINSTANCE:
                case _COL_MACADDR:
                case _COL_NC:
                    break;

                // The enabled column accepts either a bool or a string that TypeUtils.CheckBoolean
                // accepts.
                case _COL_ENABLED:   //BACnet objectEnabled
                    _typeList = new List<Type>() { typeof(string), typeof(bool) }; ;
                    if (!TypeUtils.CheckBoolean(value, out boolValue, _typeList))
                    {
                        errorMessage = Internal.Resources.error_colEnabled;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;

                // The limit is measured in bytes, not characters, so multi-byte text can fail
                // below 64 characters. Failure returns WARNING_WITH_OPTIONS rather than a format
                // error.
                case _COL_BACNAME:   //BACname
                    if (!TypeUtils.CheckByteLength((string)value, MAX_BACNAME_LENGTH))
                    {
                        errorMessage = string.Format(Properties.Resources.message_BACnetNameExceeds64char, MAX_BACNAME_LENGTH);
                        error = RowValidation.WARNING_WITH_OPTIONS;
                        return false;
                    }
                    break;

                // The type text is validated only when args is supplied. When args is null, any
                // value passes this column.
                case _COL_BACTYPE:  //BACnetType
                    if (args != null)
                    {
                        if (!JalvirixBACnet.ValidTypeFromString((string)value, out internalType))
                        {
                            errorMessage = Internal.Resources.error_colBacType;
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }

                        // Appending here, rather than assigning args[0], is what lets the caller
                        // reuse the same list for the remaining columns of the row.
                        args.Add(internalType);
                    }
                    break;

                // The instance must be an unsigned integer from 0 to MAX_BACINSTANCE.
                case _COL_BACID:   //Instance (ID)
                    if (!TypeUtils.CheckUInt32((string)value, out uintValue, 0, MAX_BACINSTANCE))
                    {
                        errorMessage = QuameTix.Protocols.BAC.External.Resources.col_error_BACInstance;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;

                // Unit text is resolved through GetUnitsFromFullString, and any text that resolves
                // to the "unknown" description is rejected. A null value throws at ToString.
                case _COL_UNITS:   //Units
                    //only analog objects
                    if (JalvirixBACnet.GetUnitsFromFullString(value.ToString()).Description == "unknown")
                    {
                        errorMessage = Internal.Resources.error_colBacUnits;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;

                case _COL_MAPVALUE:    //MAPvalue
                    // The cell text has the form "index: texts", so "3: On; Off" gives 3. Both "-"
                    // and unparseable text give -1, which is why the next test also compares the
                    // raw string.
                    short selectedValue = GetIndexFromString((string)value);
                    // "-" means no state table is assigned, and it is accepted for every type.
                    if (selectedValue==-1 && (string)value== "-")
                    {
                        //allows empty lut
                        error = RowValidation.OK;
                        return true;
                    }
                    if (selectedValue!=-1)
                    {
                        // When the type is unknown (args missing or no type in args[0]), any
                        // parseable index is accepted without a range check.
                        if ((args != null) && (internalType != null))
                        {
                            switch (internalType)
                            {

                                case BacnetType.AI: //AI
                                case BacnetType.AO: //AO
                                case BacnetType.AV: //AV
                                    error = RowValidation.ERROR_FORMAT;
                                    return false;

                                case BacnetType.BI: //BI
                                case BacnetType.BO: //BO
                                case BacnetType.BV: //BV

                                    // Binary objects index BinaryStateValues and multistate
                                    // objects index MultiStateValues. For example, "3: On; Off"
                                    // with only two binary tables fails because 3 >= 2.
                                    if (selectedValue >= BinaryStateValues.Count)
                                    {
                                        error = RowValidation.ERROR_COMPATIBILITY;
                                        return false;
                                    }
                                    break;

                                case BacnetType.MI: //MI
                                case BacnetType.MO: //MO
                                case BacnetType.MV: //MV

                                    if (selectedValue >= MultiStateValues.Count)
                                    {
                                        error = RowValidation.ERROR_COMPATIBILITY;
                                        return false;
                                    }
                                    break;
                                // Loop, device, calendar and any other type cannot hold a state
                                // table.
                                case BacnetType.LOOP: //Invalid
                                case BacnetType.DEV: //Invalid
                                case BacnetType.CAL: //Invalid
                                default:
                                    error = RowValidation.ERROR_COMPATIBILITY;
                                    return false;
                            }
                        }
                        
                    }
                    else
                    {
                        // Text that is neither "-" nor a parseable "index:" prefix ends up here
                        // and is reported as a compatibility error.
                        error = RowValidation.ERROR_COMPATIBILITY;
                        return false;
                    }
                    
                    break;

                case _COL_NUMSTATES:
                    // The number of states must be "-" or an unsigned integer from 0 to 65535.
                    if (!(TypeUtils.CheckUIntAndDash((string)value, out uintValue, 0, 65535)))
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;

                case _COL_RELDEFAULT:  //Relinquish default
                    if ( !(TypeUtils.CheckFloatAndDash((string)value, out floatValue, float.MinValue, float.MaxValue)))
                    {
                        errorMessage = Internal.Resources.error_colRD;
                        error= RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    // With a known type, output types must have a number and non-output types must
                    // have "-". For example, "-" on an output fails, and "1" on an input fails.
                    if((internalType != null) && 
                        (JalvirixBACnet.TypeIsOutput((BacnetType)internalType) && ((string)value=="-") ||
                        (!JalvirixBACnet.TypeIsOutput((BacnetType)internalType) && ((string)value!="-"))))
                    {
                        //Outputs must have a valid RD value
                        errorMessage = Internal.Resources.error_colRD;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;

                case _COL_COVINCREMENT:    //cov increment
                    // This first test only requires a float or "-". The type-specific rules
                    // follow.
                    if (!(TypeUtils.CheckFloatAndDash((string)value, out floatValue, float.MinValue, float.MaxValue)))
                    {
                        errorMessage = Internal.Resources.error_colCOV;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    // An analog COV increment must be a non-negative float, so "-" or "-1" fails.
                    // For non-analog types with a known type, only "-" is allowed.
                    if ((internalType != null) && (JalvirixBACnet.TypeIsAnalog((BacnetType)internalType)))
                    {
                        if (!(TypeUtils.CheckFloat((string)value,out floatValue,0,float.MaxValue)))
                        {
                            errorMessage = Internal.Resources.error_colCOV;
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                    }
                    else if ( internalType!=null && ((string)value!="-"))
                    {
                        errorMessage = Internal.Resources.error_colCOV;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    // Analog values are further limited to 65535. For example, "70000" passes the
                    // first check but fails here.
                    if ((internalType != null) && (JalvirixBACnet.TypeIsAnalog((BacnetType)internalType)))
                    {
                        if (!(TypeUtils.CheckFloat((string)value, out floatValue, 0, 65535)))
                        {
                            errorMessage = Internal.Resources.error_colCOV;
                            error = RowValidation.ERROR_FORMAT;
                            return false;
                        }
                    }
                    else if (!(TypeUtils.CheckFloatAndDash((string)value, out floatValue, float.MinValue, float.MaxValue)))
                    {
                        errorMessage = Internal.Resources.error_colCOV;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;

                // Column indexes outside 0 to 13 are rejected as format errors.
                default:
                    error = RowValidation.ERROR_FORMAT;
                    return false;

            }

            error = RowValidation.OK;
            return true;
        }

        internal void ReorderIdxConfigs()
        {
            // Every object's ConfigID and ExternalID are reset to its list position. For example,
            // after removing index 2 of five objects, the former 3 and 4 become 2 and 3.
            for (int i=0;i< BacObjects.Count; i++)
            {
                BACNetSrvObject aux = BacObjects[i];
                // Both IDs are stored as short, so a position above 32767 wraps to a negative
                // number.
                aux.ConfigID = (short)i;
                aux.ExternalID = (short)i;
                BacObjects[i] = aux;
            }
        }

        /// <summary>
        /// Returns the number before the first colon, or -1 for "-". Errors are logged and also
        /// give -1; for example, "abc" or "40000: x" (out of Int16 range) both return -1.
        /// </summary>
        public static short GetIndexFromString(string s)
        {
            try
            {
                if (s == "-")
                {
                    return -1;
                }

                // Text without a colon parses as a whole, so "7" gives 7.
                return Convert.ToInt16(s.Split(':')[0]);
            }
            catch (Exception e)
            {
                // Catching here turns every malformed value into -1, so callers cannot tell "no
                // table" apart from bad text without checking for "-" themselves.
                SessionLog.WriteError("Unable to GetIndexFromString: " + e.Message);
                return -1;
            }
        }

        /// <summary>
        /// Create xml with the BACnet objects, multistate tables, MAP tables and LUT tables
        /// </summary>
        /// <param name="node">Node to append xml</param>
        /// <param name="xDoc">Root node</param>
        /// <returns>Node xml with BACnet configuration</returns>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement aux = xDoc.CreateElement("DevName");
            // The element names MultiStateTextTables, BinaryStateTextTables and MAPConfiguration
            // must match the names ParseProtocolXML selects, or a saved project loses its tables
            // on load.
            aux = xDoc.CreateElement("MultiStateTextTables");
            for (int i = 0; i < MultiStateValues.Count; i++)
            {
                XmlElement newNode = CreateMultiStateLUTNode(MultiStateValues[i], xDoc);
                aux.AppendChild(newNode);
            }

            node.AppendChild(aux);
            aux = xDoc.CreateElement("BinaryStateTextTables");
            for (int i = 0; i < BinaryStateValues.Count; i++)
            {
                XmlElement newNode = CreateBinaryLUTNode(BinaryStateValues[i], xDoc);
                aux.AppendChild(newNode);
            }

            node.AppendChild(aux);
            aux = xDoc.CreateElement("MAPConfiguration");
            for (int i = 0; i < MapTables.Count; i++)
            {
                XmlElement newNode = CreateMAPLUTNode(MapTables[i], xDoc);
                aux.AppendChild(newNode);
            }

            node.AppendChild(aux);
            // The objects go in list order as direct children of node, after the three table
            // elements.
            for (int i = 0; i < BacObjects.Count; i++)
            {
                aux = CreateObjectNode(i, xDoc);
                node.AppendChild(aux);
            }

            return node;
        }

        /// <summary>
        /// Create XML node of a BACnetObject
        /// </summary>
        /// <param name="i">BACnetObject index in the list</param>
        /// <param name="xDoc">Root node</param>
        /// <returns>XML node of a BACnetObject</returns>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            // The ID attribute and the idxConfig element both hold ConfigID. The loader reads only
            // idxConfig.
            XmlElement node = xDoc.CreateElement("BACnetObject");
            node.SetAttribute("ID", BacObjects[i].ConfigID.ToString());
            XmlElement aux = xDoc.CreateElement("BACName");
            aux.InnerText = BacObjects[i].Name;
            node.AppendChild(aux);
            aux = xDoc.CreateElement("Description");
            aux.InnerText = BacObjects[i].Description;
            node.AppendChild(aux);
            aux = xDoc.CreateElement("BACType");
            // The type is stored as its integer enum value, and ParseBACObjects casts it back to
            // BacnetType.
            aux.InnerText = ((int)BacObjects[i].TypeIndex).ToString();
            node.AppendChild(aux);
            aux = xDoc.CreateElement("BACInstance");
            aux.InnerText = BacObjects[i].BacInstance.ToString();
            node.AppendChild(aux);
            // ObjectID is written for reference, but on load it is recomputed from type and
            // instance with GetObjectID, so the stored value is not read back.
            aux = xDoc.CreateElement("ObjectID");
            aux.InnerText = BacObjects[i].ObjectID.ToString();
            node.AppendChild(aux);
            aux = xDoc.CreateElement("Polarity");
            aux.InnerText = BacObjects[i].Polarity.ToString();
            node.AppendChild(aux);
            aux = xDoc.CreateElement("LUT");
            aux.InnerText = BacObjects[i].LutIndex.ToString();
            node.AppendChild(aux);
            aux = xDoc.CreateElement("MAP");
            aux.InnerText = BacObjects[i].MapIndex.ToString();
            node.AppendChild(aux);
            aux = xDoc.CreateElement("idxConfig");
            aux.InnerText = BacObjects[i].ConfigID.ToString();
            node.AppendChild(aux);
            aux = xDoc.CreateElement("idxExternal");
            aux.InnerText = BacObjects[i].ExternalID.ToString();
            node.AppendChild(aux);
            aux = xDoc.CreateElement("GatewayIndex");
            aux.InnerText = BacObjects[i].GatewayIndex.ToString();
            node.AppendChild(aux);
            
            //Add filters and operations string IDs
            aux = xDoc.CreateElement("IdxOperations");
            // Each operation is written as "index,inverted" and entries are joined with ";". For
            // example, index 3 not inverted followed by 7 inverted gives "3,0;7,1", and an empty
            // list gives "". JalvirixConversion.ParseConversionIDs reads this format on load.
            string aux2="";
            for (int j=0;j<BacObjects[i].OperationIDs.Count;j++)
            {
                aux2 += BacObjects[i].OperationIDs[j].ConversionIndex.ToString();
                if (BacObjects[i].OperationIDs[j].IsInverted)
                {
                    aux2 += ",1";
                }
                else
                {
                    aux2 += ",0";
                }
                if (j!= BacObjects[i].OperationIDs.Count-1)
                {
                    aux2 += ";";
                }

            }
            aux.InnerText = aux2;
            node.AppendChild(aux);
            aux = xDoc.CreateElement("IdxFilters");
            aux2 = "";
            for (int j = 0; j < BacObjects[i].FilterIDs.Count; j++)
            {
                aux2 += BacObjects[i].FilterIDs[j].ConversionIndex.ToString();
                if (BacObjects[i].FilterIDs[j].IsInverted)
                {
                    aux2 += ",1";
                }
                else
                {
                    aux2 += ",0";
                }
                if (j != BacObjects[i].FilterIDs.Count - 1)
                {
                    aux2 += ";";
                }

            }
            aux.InnerText = aux2;
            node.AppendChild(aux);
            aux = xDoc.CreateElement("Active");
            aux.InnerText = BacObjects[i].Active.ToString();
            node.AppendChild(aux);
            aux = xDoc.CreateElement("Units");
            // Units are stored as a Value attribute holding the units index, which BACUnits'
            // XmlNode constructor reads on load.
            aux.SetAttribute("Value", BacObjects[i].BacUnits.Index.ToString());
            node.AppendChild(aux);
            aux = xDoc.CreateElement("COV");
            // Invariant culture keeps "." as the decimal separator on every locale, matching the
            // invariant Convert.ToSingle used on load. For example, 0.5 is written as "0.5", never
            // "0,5".
            aux.InnerText = BacObjects[i].Cov.ToString(CultureInfo.InvariantCulture);
            node.AppendChild(aux);
            aux = xDoc.CreateElement("Relinquish");
            aux.InnerText = BacObjects[i].RelinquishDefault.ToString(CultureInfo.InvariantCulture);
            node.AppendChild(aux);
            aux = xDoc.CreateElement("NumOfStates");
            aux.InnerText = BacObjects[i].StatesCount.ToString();
            node.AppendChild(aux);
            // The notification class element comes from NcConfig.ToXml, and ParseBACObjects reads
            // it back through the XmlNode constructor of NotificationClassConfig.
            node.AppendChild(BacObjects[i].NcConfig.ToXml(xDoc));
            aux = xDoc.CreateElement("Virtual");
            // bool.ToString writes "True" or "False", which Convert.ToBoolean accepts when the
            // loader reads these attributes.
            aux.SetAttribute("Status", BacObjects[i].IsVirtual.ToString());
            aux.SetAttribute("Fixed", BacObjects[i].IsFixed.ToString());
            aux.SetAttribute("General", BacObjects[i].IsGeneral.ToString());
            node.AppendChild(aux);
            return node;
        }

        internal XmlElement CreateMultiStateLUTNode(MultiStatesConfigObject statesObject, XmlDocument xDoc)
        {
            XmlElement node = xDoc.CreateElement("LUT");
            node.SetAttribute("id", statesObject.Index.ToString());
            node.SetAttribute("NumberOfElements", statesObject.ElementsCount.ToString());
            // The loop runs ElementsCount times over TextsList, so TextsList must hold at least
            // ElementsCount entries or indexing throws.
            for (int i = 0; i < statesObject.ElementsCount; i++)
            {
                XmlElement state = xDoc.CreateElement("State");
                state.SetAttribute("Text", statesObject.TextsList[i]);
                node.AppendChild(state);
            }

            return node;
        }

        internal XmlElement CreateBinaryLUTNode(BinaryStatesConfigObject binaryState, XmlDocument xDoc)
        {
            // A binary table carries only its id and the active and inactive texts; there is no
            // element count.
            XmlElement node = xDoc.CreateElement("LUT");
            node.SetAttribute("id", binaryState.Index.ToString());
            node.SetAttribute("ActiveText", binaryState.ActiveText.ToString());
            node.SetAttribute("InactiveText", binaryState.InactiveText.ToString());
            return node;
        }

        internal XmlElement CreateMAPLUTNode(BACnetMAPState mapState, XmlDocument xDoc)
        {
            XmlElement node = xDoc.CreateElement("LUT");
            node.SetAttribute("id", mapState.Index.ToString());
            node.SetAttribute("NumberOfElements", mapState.ElementsCount.ToString());
            // DefaultState is optional on load, where it defaults to 0. Values must hold at least
            // ElementsCount entries for the loop below.
            node.SetAttribute("DefaultState",mapState.DefaultState.ToString());
            for (int i = 0; i < mapState.ElementsCount; i++)
            {
                XmlElement state = xDoc.CreateElement("State");
                state.SetAttribute("Value", mapState.Values[i].ToString());
                node.AppendChild(state);
            }

            return node;
        }

        public void CreateBacNetObject(string bacName, BacnetType type,
            bool active, int units, int stateIndex, int mapIndex, int ncIndex,
            int idxConfig, int idxExternal, int gwId, bool isVirtual, bool isFixed, int bacInstance = -1,
            int numOfStates = -1, bool isGeneral = false, string description="", int conversionID=-1, bool conversionInverted=false)
        {
            // A new object is built with type-dependent defaults and appended to BacObjects. The
            // idxConfig and idxExternal arguments are truncated to short.
            BACNetSrvObject newObject = new BACNetSrvObject();
            newObject.ConfigID = (short)idxConfig;
            newObject.ExternalID = (short)idxExternal;
            newObject.GatewayIndex = gwId;
            newObject.TypeIndex = type;
            newObject.Active = active;
            newObject.BacUnits = JalvirixBACnet.GetUnitsFromIndex(units);
            // The requested instance (-1 by default) and the current list are passed to
            // GetNextBACInstance, which decides the actual instance; ObjectID is then derived from
            // type and instance.
            newObject.BacInstance = JalvirixBACnet.GetNextBACInstance(bacInstance, newObject.TypeIndex, BacObjects);
            newObject.ObjectID = JalvirixBACnet.GetObjectID(newObject.TypeIndex, newObject.BacInstance);
            newObject.NcConfig = new NotificationClassConfig();
            newObject.NcConfig.NotificationIndex = ncIndex;
            newObject.LutIndex = stateIndex;
            // A state index of 255 is stored as -1, meaning no table.
            if (newObject.LutIndex == MAX_TOTAL_BYTES_DESCRIPTION) newObject.LutIndex = -1;
            newObject.MapIndex = mapIndex;
            // Binary and multistate objects get -1 (no COV), and analog objects start at 0. This
            // matches the CheckProjectObjects rule that only analog objects may carry a COV
            // increment.
            if (JalvirixBACnet.ObjectIsBinary(newObject) || JalvirixBACnet.ObjectIsMultistate(newObject))
            {
                newObject.Cov = -1;

            }
            else        //OBJECT_AI, AO, AV
            {
                newObject.Cov =0;
            }

            // Multistate outputs default to 1 and other outputs to 0; non-outputs get -1. These
            // defaults satisfy CheckProjectObjects: binary must be 0 or 1, and multistate must be
            // 1 to StatesCount.
            if (JalvirixBACnet.ObjectIsOutput(newObject))
            {
                if (JalvirixBACnet.ObjectIsMultistate(newObject))
                {
                    newObject.RelinquishDefault = 1;
                }
                else
                {
                    newObject.RelinquishDefault = 0;
                }
            }
            else
            {
                newObject.RelinquishDefault = -1;
            }
            // The number of states is chosen in three steps. A multistate with no table gets
            // 65535. A multistate whose table index is within MultiStateValues takes that table's
            // ElementsCount; for example, LutIndex 2 with three tables uses table 2's count.
            // Everything else keeps numOfStates, so binary and analog objects default to -1 here.
            if (numOfStates == -1 && JalvirixBACnet.ObjectIsMultistate(newObject) && newObject.LutIndex==-1)
            {
                newObject.StatesCount=65535;
            }
            else if (numOfStates == -1 && JalvirixBACnet.ObjectIsMultistate(newObject) && MultiStateValues.Count > newObject.LutIndex)
            {
                newObject.StatesCount = MultiStateValues[newObject.LutIndex].ElementsCount;
            }
            else
            {
                newObject.StatesCount = numOfStates;
            }
            // The prefix is "TYPE_instance_", built the same way as GetPrefixFromObject.
            newObject.Prefix = JalvirixBACnet.GetStringFromBacType(type) + "_" + newObject.BacInstance.ToString() + "_";
            if (bacName == "")
            {
                // The default name uses the count before adding, so with five existing objects the
                // new one is "New Object_5".
                newObject.Name = "New Object_" + BacObjects.Count.ToString();
            }
            else
            {
                newObject.Name = bacName;
            }
            newObject.Description = description;
            newObject.FilterIDs = new List<ConversionId>();
            newObject.OperationIDs = new List<ConversionId>();
            // A conversionID of -1 means none. Otherwise exactly one operation is attached, and
            // FilterIDs stays empty.
            if (conversionID!=-1)
            {
                ConversionId aux = new ConversionId();
                aux.ConversionIndex = (short)conversionID;
                aux.IsInverted = conversionInverted;
                newObject.OperationIDs.Add(aux);
            }    
                
           
            // ConversionID is set to 255, the same value ParseBACObjects and
            // ExtractObjectInfoFromRow assign.
            newObject.ConversionID = MAX_TOTAL_BYTES_DESCRIPTION;
            newObject.IsVirtual = isVirtual;
            newObject.IsFixed = isFixed;
            newObject.IsGeneral = isGeneral;
            BacObjects.Add(newObject);

        }

        internal void ParseMultiStateTables(XmlNode auxNode)
        {
            // Clearing first means that a missing MultiStateTextTables node leaves the list empty
            // rather than keeping old tables.
            MultiStateValues.Clear();
            if (auxNode == null)
            {
                return;
            }

            XmlNodeList LUTList = auxNode.SelectNodes("LUT");
            foreach (XmlElement auxLUT in LUTList)
            {
                MultiStatesConfigObject newObject = new MultiStatesConfigObject();
                // NumberOfElements and the State texts are read independently and are not
                // reconciled, so ElementsCount can differ from TextsList.Count. A missing
                // attribute throws at .Value.
                newObject.ElementsCount = Convert.ToInt32(auxLUT.Attributes["NumberOfElements"].Value);
                newObject.Index = Convert.ToInt32(auxLUT.Attributes["id"].Value);
                newObject.TextsList = new List<string>();
                 
                // The texts are added in document order, which makes TextsList[0] and TextsList[1]
                // the first two states shown in the grid.
                foreach(XmlNode stateNode in auxLUT.SelectNodes("State"))
                {
                    String text = stateNode.Attributes["Text"].Value;
                    newObject.TextsList.Add(text);
                }
                MultiStateValues.Add(newObject);
            }
        }

        internal void ParseBinaryStateTables(XmlNode auxNode)
        {
            BinaryStateValues.Clear();
            if (auxNode == null)
            {
                return;
            }

            XmlNodeList LUTList = auxNode.SelectNodes("LUT");
            foreach (XmlElement auxLUT in LUTList)
            {
                BinaryStatesConfigObject newObject = new BinaryStatesConfigObject();
                newObject.Index = Convert.ToInt32(auxLUT.Attributes["id"].Value);
                newObject.ActiveText = auxLUT.Attributes["ActiveText"].Value.ToString();
                newObject.InactiveText= auxLUT.Attributes["InactiveText"].Value.ToString();
                BinaryStateValues.Add(newObject);
            }
        }

        internal void ParseMAPStateTables(XmlNode auxNode)
        {
            MapTables.Clear();
            if (auxNode == null)
            {
                return;
            }

            XmlNodeList LUTList = auxNode.SelectNodes("LUT");
            foreach (XmlElement auxLUT in LUTList)
            {
                BACnetMAPState newObject = new BACnetMAPState();
                newObject.ElementsCount = Convert.ToInt32(auxLUT.Attributes["NumberOfElements"].Value);
                // MAP tables are indexed by their position in the document; the saved id attribute
                // is ignored. Multistate and binary tables take their index from id instead.
                newObject.Index = MapTables.Count;
                // DefaultState is optional and defaults to 0.
                if (auxLUT.Attributes["DefaultState"] != null)
                {
                    newObject.DefaultState = Convert.ToInt32(auxLUT.Attributes["DefaultState"].Value);
                }
                else
                {
                    newObject.DefaultState = 0;
                }
                newObject.Values = new List<int>();

                foreach (XmlNode stateNode in auxLUT.SelectNodes("State"))
                {
                    int value = Convert.ToInt32(stateNode.Attributes["Value"].Value);
                    newObject.Values.Add(value);
                }
                newObject.Name = "";
                MapTables.Add(newObject);
            }
        }

        internal void ParseBACObjects(XmlNodeList _objects)
        {
            // Objects are appended without clearing BacObjects, so parsing twice duplicates them.
            // Required children are BACName, Active, BACType, BACInstance, Polarity, LUT, MAP,
            // idxConfig, idxExternal, IdxFilters, IdxOperations, Units, COV and Relinquish; a
            // missing one throws NullReferenceException.
            foreach (XmlNode _o in _objects)
            {
                BACNetSrvObject newObject = new BACNetSrvObject();
                newObject.Name = _o.SelectSingleNode("BACName").InnerText;

                if (_o.SelectSingleNode("Description") != null)
                {
                    newObject.Description = _o.SelectSingleNode("Description").InnerText.ToString();
                }
                else
                {
                    newObject.Description = "";
                }

                newObject.Active = Convert.ToBoolean(_o.SelectSingleNode("Active").InnerText);
                newObject.TypeIndex = (BacnetType)Convert.ToInt32(_o.SelectSingleNode("BACType").InnerText);
                newObject.BacInstance = Convert.ToInt32(_o.SelectSingleNode("BACInstance").InnerText);
                // ObjectID is recomputed from type and instance rather than read from the ObjectID
                // element.
                newObject.ObjectID = JalvirixBACnet.GetObjectID(newObject.TypeIndex, newObject.BacInstance);
                newObject.Polarity = Convert.ToBoolean(_o.SelectSingleNode("Polarity").InnerText);
                newObject.LutIndex = Convert.ToInt32(_o.SelectSingleNode("LUT").InnerText);
                newObject.MapIndex = Convert.ToInt32(_o.SelectSingleNode("MAP").InnerText);

                // Convert.ToInt16 throws OverflowException for IDs above 32767.
                newObject.ConfigID = Convert.ToInt16(_o.SelectSingleNode("idxConfig").InnerText);
                newObject.ExternalID = Convert.ToInt16(_o.SelectSingleNode("idxExternal").InnerText);

                newObject.Prefix = GetPrefixFromObject(newObject);
                newObject.GatewayIndex = XmlUtils.GetInnerTextWithDefault(_o, "GatewayIndex", -1);

                // A stored 255 in LUT or MAP is normalised to -1, the in-memory "no table" value
                // used by the grid and CheckThisRow.
                if (newObject.LutIndex == MAX_TOTAL_BYTES_DESCRIPTION)
                {
                    newObject.LutIndex = -1;
                }

                if (newObject.MapIndex == MAX_TOTAL_BYTES_DESCRIPTION)
                {
                    newObject.MapIndex = -1;
                }

                // Filters and operations use the "index,inverted;..." text written by
                // CreateObjectNode.
                newObject.FilterIDs= JalvirixConversion.ParseConversionIDs(_o.SelectSingleNode("IdxFilters").InnerText);
                newObject.OperationIDs = JalvirixConversion.ParseConversionIDs(_o.SelectSingleNode("IdxOperations").InnerText);
                //conversion ID is not used in new protocol
                newObject.ConversionID = MAX_TOTAL_BYTES_DESCRIPTION;
            newObject.BacUnits = new BACUnits(_o.SelectSingleNode("Units"));
                // The invariant culture matches how CreateObjectNode writes COV and the relinquish
                // default.
                newObject.Cov = Convert.ToSingle(_o.SelectSingleNode("COV").InnerText,CultureInfo.InvariantCulture);
                newObject.RelinquishDefault = Convert.ToSingle(_o.SelectSingleNode("Relinquish").InnerText,CultureInfo.InvariantCulture);
               
                
                // COV is forced to -1 for non-analog types whatever the file holds.
                if (!JalvirixBACnet.TypeIsAnalog(newObject.TypeIndex))
                {
                    newObject.Cov = -1;
                }

                // When NumOfStates is missing, a multistate object with a table takes that table's
                // ElementsCount. This is why tables must be parsed first, and a LUT index beyond
                // MultiStateValues throws.
                if (_o.SelectSingleNode("NumOfStates") != null)
                {
                    newObject.StatesCount = Convert.ToInt32(_o.SelectSingleNode("NumOfStates").InnerText);
                }
                else
                {
                    if (JalvirixBACnet.ObjectIsMultistate(newObject) && (newObject.LutIndex==-1))
                    {
                        newObject.StatesCount = 65535;  //numstates max
                    }
                    else if (JalvirixBACnet.ObjectIsMultistate(newObject) && (newObject.LutIndex!=-1))
                    {
                        // For example, LUT 1 pointing at a four-state table gives StatesCount 4.
                        newObject.StatesCount = MultiStateValues[newObject.LutIndex].ElementsCount;
                    }
                    else
                    {
                        newObject.StatesCount =-1;


                    }
                   
                }
                // This runs after the value is read, so it overrides saved data: multistate -1
                // becomes 65535, binary always becomes 2, and analog always becomes -1. For
                // example, an analog object saved with NumOfStates 5 ends up as -1.
                if (JalvirixBACnet.ObjectIsMultistate(newObject) && newObject.StatesCount == -1)
                {
                    newObject.StatesCount = ushort.MaxValue;
                }
                else if (JalvirixBACnet.ObjectIsBinary(newObject))
                {
                    newObject.StatesCount = 2;
                }
                else if (JalvirixBACnet.ObjectIsAnalog(newObject))
                {
                    newObject.StatesCount = -1;
                }

                // The notification class is rebuilt from its element. What happens when that
                // element is missing depends on NotificationClassConfig's constructor.
                newObject.NcConfig = new NotificationClassConfig(_o.SelectSingleNode("NotificationClass"));

                // Projects without a Virtual element load as non-virtual and not fixed. General is
                // optional and keeps the object's default when absent.
                XmlNode NotVir = _o.SelectSingleNode("Virtual");
                if (NotVir != null)
                {
                newObject.IsVirtual = Convert.ToBoolean(NotVir.Attributes["Status"].Value);
                newObject.IsFixed = Convert.ToBoolean(NotVir.Attributes["Fixed"].Value);
                    if (NotVir.Attributes["General"] != null)
                    {
                        newObject.IsGeneral = Convert.ToBoolean(NotVir.Attributes["General"].Value);
                    }
                }
                else
                {
                    newObject.IsVirtual = false;
                    newObject.IsFixed = false;
                }

                BacObjects.Add(newObject);
            }

        }

        public string GetPrefixFromObject(BACNetSrvObject newObject)
        {
            return JalvirixBACnet.GetStringFromBacType(newObject.TypeIndex) + "_" + newObject.BacInstance.ToString() + "_";
        }

        /// <summary>
        /// Each PopulateCell call appends one cell, so the call order fixes the column order and
        /// must follow the column constants. The row must start with no cells. gwIndex fills the
        /// device-instance column, macAddress fills the MAC column, and types limits the type combo
        /// items.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i, int gwIndex, int macAddress, List<BacnetType> types = null,
                    bool forceInstance = false, bool forceType = false, string forcedName = "")
        {
            // The list index i selects the object. PopulateCellNC and PopulateCellStateText
            // receive i itself because their click handlers capture it.
            PopulateCellConfigID(BacObjects[i], row);
            PopulateCellEnabled(BacObjects[i], row);
            PopulateCellDescription(BacObjects[i], row, MAX_TOTAL_BYTES_DESCRIPTION);
            PopulateCellDeviceInstance(row, gwIndex);
            PopulateCellMACAddress(macAddress, row);
            PopulateCellBACName(BacObjects[i], row, forcedName);
            PopulateCellBACType(BacObjects[i], row, forceType, types);
            PopulateCellBACInstance(BacObjects[i], row, forceInstance);
            PopulateCellUnits(BacObjects[i], row);
            PopulateCellNC(i, row);
            PopulateCellStateText(i, row);
            PopulateCellNumberOfStates(BacObjects[i], row);
            PopulateCellRelinquishDefault(BacObjects[i], row);
            PopulateCellCOVIncrement(BacObjects[i], row);
        }

        //MAC ADDRESS = instance DEVICE don't touch this
        private void PopulateCellMACAddress(int macAddress,DataGridViewRow row)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = macAddress.ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        //CONFIG ID = msg to internal. dont touch this
        private void PopulateCellConfigID(BACNetSrvObject bacObject, DataGridViewRow row)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            // The cell shows ConfigID + 1 (ConfigID 0 appears as "1"), so every reader of column 0
            // subtracts one to get back to the list position.
            cell.Value = (bacObject.ConfigID + 1).ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        //BACNET OBJECT ENABLED = initially is objected card enabled. 
        private void PopulateCellEnabled(BACNetSrvObject bacObject, DataGridViewRow row)
        {
            DataGridViewCheckBoxCell cell = new DataGridViewCheckBoxCell();
            cell.Value = bacObject.Active;
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row.Cells.Add(cell);
        }

        //BACNET DESCRIPTION = allowed text
        private void PopulateCellDescription(BACNetSrvObject bacObject, DataGridViewRow row, int maxLength = MAX_TOTAL_BYTES_DESCRIPTION)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = bacObject.Description;
            // MaxInputLength counts characters typed into the cell, whereas CheckAllowedValue
            // limits names by bytes.
            cell.MaxInputLength = maxLength;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        //BAC DEVICE = same as gateway index not used
        private void PopulateCellDeviceInstance(DataGridViewRow row, int gwIndex)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = gwIndex.ToString();
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        //BACNET NAME = fixed in parameterized protocols
        private void PopulateCellBACName(BACNetSrvObject bacObject, DataGridViewRow row, string forcedName)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = bacObject.Name;
            cell.MaxInputLength = MAX_BACNAME_LENGTH;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        //BACNET TYPE = Type of BACnet object. Fixed in parameterized protocols
        private void PopulateCellBACType(BACNetSrvObject bacObject, DataGridViewRow row, bool forceType,
            List<BacnetType> types = null)
        {
            DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
            // The displayed value is the string from ParseBacTypeString. CheckThisRow compares it
            // against literals such as "0: AI" and "14: MO", so the two formats must stay
            // identical.
            cell = JalvirixBACnet.PopulateTypesComboBox(cell, false, types);
            cell.FlatStyle = FlatStyle.Flat;
            cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cell.Value = JalvirixBACnet.ParseBacTypeString(bacObject.TypeIndex);
            row.Cells.Add(cell);
            // The type is locked when the object is fixed or when the caller forces it.
            cell.ReadOnly = bacObject.IsFixed | forceType;
        }

        //BACNET INSTANCE = Instance of the object. Fixed in parameterized protocols
        private void PopulateCellBACInstance(BACNetSrvObject bacObject, DataGridViewRow row, bool forceInstance)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell(); cell.Value = bacObject.BacInstance.ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = forceInstance;
        }

        //BACNET UNITS = Allows selectings units from ComboBox  (only editable for analog objects)
        private void PopulateCellUnits(BACNetSrvObject bacObject, DataGridViewRow row)
        {
            // The cell value is the units index as an int; SaveThisRow casts the cell value back
            // to int, and CheckThisRow writes -1 or an index.
            GroupedComboBoxCell aux = (GroupedComboBoxCell)unitsComboBox.Clone();
            aux.Value = bacObject.BacUnits.Index;
            row.Cells.Add(aux);

            // Units are editable only for analog objects, and a fixed object overrides this to
            // read-only.
            if (JalvirixBACnet.ObjectIsAnalog(bacObject))
            {
                aux.ReadOnly = false;

            }
            else
            {
                aux.ReadOnly = true;
            }
            if (bacObject.IsFixed)
            {
                aux.ReadOnly = true;
            }
        }
        //BACNET NC = notification class config
        private void PopulateCellNC(int cfgId, DataGridViewRow row)
        {


            DataGridViewTextButtonCell cell = new DataGridViewTextButtonCell();

            // The handler re-reads the config ID from the first selected cell's row on each click,
            // overwriting the captured cfgId. It expects the button control's grandparent to be
            // the DataGridView; otherwise the cast throws.
            cell.ButtonClickHandler = ((o, e) =>
            {
                var ctrlObject = (Control)o;
                // SelectedCells[0] must exist, so the handler assumes at least one cell is
                // selected when the button is clicked.
                DataGridViewCell selected = ((DataGridView)(ctrlObject.Parent.Parent)).SelectedCells[0];
                var selectedrow = ((DataGridView)(ctrlObject.Parent.Parent)).Rows[selected.RowIndex];
                cfgId = Convert.ToInt32(selectedrow.Cells[0].Value.ToString()) - 1;
                BACNetSrvObject obj = BacObjects[cfgId];
                List<BACNetSrvObject> selectedObjects = new List<BACNetSrvObject>();
                foreach (DataGridViewCell sel in ((DataGridView)(ctrlObject.Parent.Parent)).SelectedCells)
                {
                    // If any selected cell is outside the NC column, the handler returns without
                    // setting Handled, and the click has no effect.
                    if (sel.ColumnIndex != COL_NC)
                    {
                        return;
                    }
                    selectedObjects.Add(BacObjects[sel.RowIndex]);
                }
                foreach (BACNetSrvObject aux in selectedObjects)
                {
                    // Every selected object, looked up by its grid row index, must share the
                    // clicked object's type; a mixed selection is ignored.
                    if (aux.TypeIndex != obj.TypeIndex)
                    {
                        return;
                    }
                }
                // On success the cell text is reset to "-" and the click is marked as handled.
                e.Text = "-";
                e.Handled = true;



            });
            cell.Value = "-";
            row.Cells.Add(cell);

        }

        //BACNET STATE TEXT = This non-editable box is opened the lut multi select window
        private void PopulateCellStateText(int cfgId, DataGridViewRow row)
        {
            DataGridViewTextButtonCell cell = new DataGridViewTextButtonCell();
            // A click opens the multistate or binary selector, depending on the object's type, and
            // passes the current index parsed from the cell text. Analog objects match neither
            // branch, so nothing happens and the click is not marked handled.
            cell.ButtonClickHandler = ((o, e) =>
            {
                var ctrlObject = (Control)o;
                DataGridViewCell selected = ((DataGridView)(ctrlObject.Parent.Parent)).SelectedCells[0];
                var selectedrow = ((DataGridView)(ctrlObject.Parent.Parent)).Rows[selected.RowIndex];
                cfgId = Convert.ToInt32(selectedrow.Cells[0].Value.ToString()) - 1;
                BACNetSrvObject obj = BacObjects[cfgId];
                if (JalvirixBACnet.ObjectIsMultistate(obj))
                {
                    using (frmMultiStateSelectorText multiStateSelector
                        = new frmMultiStateSelectorText(MultiStateValues.ToList(), ParseLutIndex(e.Text)))
                    {
                        multiStateSelector.StartPosition = FormStartPosition.CenterParent;
                        multiStateSelector.ShowDialog();
                        // A SelectedIndex of -1 means the dialog produced no choice, so the text
                        // stays as it was, but the click is still marked handled.
                        if (multiStateSelector.SelectedIndex != -1)
                        {
                            // 255 is the selector's "no table" choice and becomes "-", which
                            // ParseLutIndex later turns into -1.
                            if (multiStateSelector.SelectedIndex == MAX_TOTAL_BYTES_DESCRIPTION)
                            {
                                e.Text = "-";

                            }
                            else
                            {
                                // The text is built as "index: first; second", with "(...)"
                                // appended when there are more than two states. For example, table
                                // 1 holding Off, Low, High shows "1: Off; Low(...)". Every
                                // selectable table needs at least two texts.
                                e.Text = multiStateSelector.SelectedIndex.ToString() + ": " +
                                MultiStateValues[multiStateSelector.SelectedIndex].TextsList[0] + "; "
                                + MultiStateValues[multiStateSelector.SelectedIndex].TextsList[1];
                                if (MultiStateValues[multiStateSelector.SelectedIndex].ElementsCount > 2)
                                {
                                    e.Text += "(...)";
                                }
                            }

                        }
                        // Handled is set even after a cancel, so the grid never applies its own
                        // handling to this click.
                        e.Handled = true;
                    }



                }
                else if (JalvirixBACnet.ObjectIsBinary(obj))
                {
                    using (frmBinaryStateSelector binaryStateSelector
                        = new frmBinaryStateSelector(BinaryStateValues.ToList(), ParseLutIndex(e.Text)))
                    {
                        binaryStateSelector.StartPosition = FormStartPosition.CenterParent;
                        binaryStateSelector.ShowDialog();
                        if (binaryStateSelector.SelectedIndex != -1)
                        {
                            if (binaryStateSelector.SelectedIndex == MAX_TOTAL_BYTES_DESCRIPTION)
                            {
                                e.Text = "-";

                            }
                            else
                            {
                                e.Text = binaryStateSelector.SelectedIndex.ToString() + ": " +
                                BinaryStateValues[binaryStateSelector.SelectedIndex].ActiveText
                                + "; " + BinaryStateValues[binaryStateSelector.SelectedIndex].InactiveText;
                            }

                        }
                        e.Handled = true;
                    }



                }
            });
            // At creation, cfgId is the list index from PopulateRow, so the initial text uses the
            // object's own LutIndex. -1 shows "-".
            if (BacObjects[cfgId].LutIndex == -1)
            {
                cell.Value = "-";
            }
            else
            {
                if (JalvirixBACnet.ObjectIsMultistate(BacObjects[cfgId]))
                {

                    // This uses the same "index: first; second(...)" format as the click handler,
                    // so ParseLutIndex can read the index back. A LutIndex past the table list
                    // throws.
                    cell.Value = BacObjects[cfgId].LutIndex.ToString() + ": " + MultiStateValues[BacObjects[cfgId].LutIndex].TextsList[0] +
                        "; " + MultiStateValues[BacObjects[cfgId].LutIndex].TextsList[1];
                    if (MultiStateValues[BacObjects[cfgId].LutIndex].ElementsCount > 2)
                    {
                        cell.Value += "(...)";
                    }
                }
                else if (JalvirixBACnet.ObjectIsBinary(BacObjects[cfgId]))
                {
                    cell.Value = BacObjects[cfgId].LutIndex.ToString() + ": " + BinaryStateValues[BacObjects[cfgId].LutIndex].ActiveText +
                        "; " + BinaryStateValues[BacObjects[cfgId].LutIndex].InactiveText;
                }
            }
            row.Cells.Add(cell);
            // The text cannot be typed; the button handler is the only way to change it.
            cell.ReadOnly = true;
        }

        //BACNET NUMBER OF STATES = not editable
        private void PopulateCellNumberOfStates(BACNetSrvObject bacObject, DataGridViewRow row)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = ParseNumOfstatesFromString(bacObject.StatesCount);
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        //BACNET RELINQUISH DEFAULT = editable only for output values
        private void PopulateCellRelinquishDefault(BACNetSrvObject bacObject, DataGridViewRow row)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            // -1 is shown as "-". Other values use the current culture, so 0.5 may appear as
            // "0,5". GetRDFromString and CheckThisRow convert commas to dots before parsing.
            cell.Value = ParseRDFromString(bacObject.RelinquishDefault);
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }
        //BACNET COV INCREMENT = cov increment for analog values. Empty for other type of  values
        private void PopulateCellCOVIncrement(BACNetSrvObject bacObject, DataGridViewRow row)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value=ParseCOVFromString(bacObject.Cov);
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        internal void FillBacOnbjectAuxTable()
        {
            // The table is rebuilt from scratch: enabled objects are flagged non-virtual, error
            // signals are flagged virtual, and IsGeneral is false for every entry.
            BacObjectIdTable = new List<BACNetObjectIDStruct>();
            foreach (BACNetSrvObject bacObject in EnabledBacObjects)
            {
                BACNetObjectIDStruct bacAux = new BACNetObjectIDStruct();
                bacAux.ObjectID = bacObject.ObjectID;
                bacAux.ExternalID = bacObject.ExternalID;
                bacAux.IsVirtual = false;
                bacAux.IsGeneral = false;
                BacObjectIdTable.Add(bacAux);
            }

            foreach (BACNetSrvObject bacObject in ErrorSignals)
            {
                BACNetObjectIDStruct bacAux = new BACNetObjectIDStruct();
                bacAux.ObjectID = bacObject.ObjectID;
                bacAux.ExternalID = bacObject.ExternalID;
                bacAux.IsVirtual = true;
                bacAux.IsGeneral = false;
                BacObjectIdTable.Add(bacAux);
            }
            // The entries are sorted ascending by ObjectID. OrderBy is stable, so equal IDs keep
            // enabled objects before error signals.
            BacObjectIdTable = BacObjectIdTable.OrderBy(x => x.ObjectID).ToList<BACNetObjectIDStruct>();

        }

        private int CalculateNumOfStates(BACNetSrvObject newObject)
        {
            try
            {
                if (JalvirixBACnet.ObjectIsBinary(newObject))
                {
                    return 2;
                }
                else if (JalvirixBACnet.ObjectIsMultistate(newObject))
                {
                    if (newObject.LutIndex != -1)
                    {
                        return MultiStateValues[newObject.LutIndex].ElementsCount;
                    }
                    else
                    {
                        return 65535;
                    }

                }
                else
                {
                    return -1;
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CalculateNumOfStates. ", e);
                return -1;
            }

        }

        /// <summary>
        /// Here and in the two helpers below, -1 is the stored "none" value and is shown as "-";
        /// the Get*FromString methods reverse this mapping.
        /// </summary>
        private object ParseCOVFromString(float cov)
        {
            if (cov== -1)
            {
                return "-";
            }
            else
            {
                return cov.ToString();
            }
        }
        
        private object ParseRDFromString(float rd)
        {
            if (rd == -1)
            {
                return "-";
            }
            else
            {
                return rd.ToString();
            }
        }

        private string ParseNumOfstatesFromString(int numstates)
        {
            if (numstates == -1)
            {
                return "-";
            }
            else
            {
                return numstates.ToString();
            }
        }
        public override Form GetMyForm()
        {
            // A new form is created on every call and kept in _myForm. TopLevel false lets it be
            // embedded inside another control, where Dock Fill sizes it.
            _myForm = new frmInternalBacArray();
            // TopLevel must be false before a Form can be added to another control's Controls
            // collection.
            _myForm.TopLevel = false;
            _myForm.AutoScroll = true;
            _myForm.Dock = DockStyle.Fill;
            return _myForm;
        }
        public override List<DataGridViewColumn> GetInternalCols()
        {
            // The list order must match the column constants, because rows built by PopulateRow
            // put cells in that same order.
            return new List<DataGridViewColumn>{
                ch_number,
                ch_active,
                ch_description,
                ch_deviceInstance,
                ch_macAddress,
                ch_bacName,
                ch_bacType,
                ch_bacID,
                ch_units,
                ch_nc,
                ch_map,
                ch_numStates,
                ch_relDefault,
                ch_covIncrement};
        }

        public void InitializeDataColumns()
        {
            // One cell instance serves as the template for several columns; DataGridView clones
            // the template when it creates new cells, so sharing it is allowed.
            DataGridViewTextBoxCell textCell = new DataGridViewTextBoxCell();
            DataGridViewComboBoxCell comboCell = new DataGridViewComboBoxCell();
            DataGridViewCheckBoxCell boxCell = new DataGridViewCheckBoxCell();
            ch_number = new DataGridViewColumn()
            {
                SortMode = DataGridViewColumnSortMode.Automatic,
                Name = Properties.Resources.bacnet_index,
                Width = 35,
                ReadOnly = true,
                CellTemplate = textCell,
                ToolTipText = Properties.Resources.bacnet_indexTooltip
            };

            ch_active = new DataGridViewCheckBoxColumn()
            {
                SortMode = DataGridViewColumnSortMode.Automatic,
                Name = Properties.Resources.bacnet_active,
                ReadOnly = false,
                Width = 50,
                CellTemplate = boxCell,
                ToolTipText = Properties.Resources.bacnet_activeTooltip
            };

            ch_description = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_description,
                Width = 175,
                SortMode = DataGridViewColumnSortMode.Automatic,
                Visible = true,
                CellTemplate = textCell,
                ToolTipText = Properties.Resources.bacnet_descriptionTooltip
            };

            ch_deviceInstance = new DataGridViewColumn()
            {
                Name = "Device Instance",
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = textCell,
                Visible = true,
                ToolTipText = "Device Instance"
            };

            ch_macAddress = new DataGridViewColumn()
            {
                Name = "MAC Address",
                Width = 100,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = textCell,
                Visible = true,
                ToolTipText = "MAC Address"
            };

            ch_bacID = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_instance,
                Width = 70,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = textCell,
                ToolTipText = Properties.Resources.bacnet_instanceTooltip
            };

            ch_bacName = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_name,
                Width = 120,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = textCell,
                ReadOnly = false,
                ToolTipText = Properties.Resources.bacnet_nameTooltip
            };

            ch_bacType = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_type,
                Width = 55,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = textCell,
                ReadOnly = false,
                ToolTipText = Properties.Resources.bacnet_typeTooltip
            };

            ch_units = new GroupedComboBoxColumn()
            {
                Name = Properties.Resources.bacnet_units,
                Width = 150,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = comboCell,
                ReadOnly = false,
                ToolTipText = Properties.Resources.bacnet_unitsTooltip
            };


            // The NC, state-text, number-of-states, relinquish-default and COV columns start
            // hidden.
            ch_nc = new DataGridViewTextButtonColumn()
            {
                Name = Properties.Resources.bacnet_nc,
                Width = 100,
                Visible = false,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = textCell,
                ToolTipText = Properties.Resources.bacnet_ncTooltip
            };

            ch_map = new DataGridViewTextButtonColumn()
            {
                Name = Properties.Resources.bacnet_stateText,
                Width = 100,
                SortMode = DataGridViewColumnSortMode.Automatic,
                CellTemplate = textCell,
                ReadOnly = false,
                Visible = false,
                ToolTipText = Properties.Resources.bacnet_stateTextTooltip
            };

            ch_numStates = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_numStates,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = textCell,
                Visible = false,
                ToolTipText = Properties.Resources.bacnet_numStates_tooltip
            };

            ch_relDefault = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_relinquish,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = textCell,
                Visible = false,
                ToolTipText = Properties.Resources.bacnet_relinquish_tooltip
            };

            ch_covIncrement = new DataGridViewColumn()
            {
                Name = Properties.Resources.bacnet_covIncrement,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic,
                ReadOnly = false,
                CellTemplate = textCell,
                Visible = false,
                ToolTipText = Properties.Resources.bacnet_covIncrement_tooltip
            };
        }

        public override string GetTabName()
        {
            return _myTabName;
        }

        public override string GetPrefix()
        {
            return _myPrefix;
        }
        /// <summary>
        /// Check if the row is correctly defined when is mofified
        /// </summary>
        /// <param name="dataGridViewRow">Changed row</param>
        /// <param name="indexChanged">Column changed</param>
        /// <param name="isCorrect">true if is ok, false if error has been detected</param>
        /// <returns>Row to be replaced in the original element</returns>

        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            // row is the same object as dataGridViewRow, so every change below also applies to the
            // caller's row.
            DataGridViewRow row = dataGridViewRow;
            // Column 0 is 1-based, so subtracting one gives the list position used later to read
            // the object's current type.
            int configId = Convert.ToInt32(row.Cells[COL_CONFIGID].Value.ToString()) - 1;
            // These cells are locked on every check regardless of type.
            row.Cells[COL_CONFIGID].ReadOnly = true;
            row.Cells[COL_ENABLED].ReadOnly = true;
            row.Cells[COL_BACNAME].ReadOnly = true;
            row.Cells[COL_BACTYPE].ReadOnly = true;
            row.Cells[COL_MACADDR].ReadOnly = true;
            // isCorrect is only ever cleared in this method, never set, so the caller's initial
            // value survives unless a check fails. The instance must parse as an int from 0 to
            // 4194303.
            if (!int.TryParse(dataGridViewRow.Cells[COL_BACID].Value.ToString(), out int instance) ||
                instance < 0 || instance > 4194303)
            {
                isCorrect = false;
            }
            // Commas are turned into dots first, so "0,5" becomes "0.5" before the parse below.
            row.Cells[COL_RELDEFAULT].Value = dataGridViewRow.Cells[COL_RELDEFAULT].Value.ToString().Replace(",", ".");
            if ((dataGridViewRow.Cells[COL_RELDEFAULT].Value == null) || (dataGridViewRow.Cells[COL_RELDEFAULT].Value.ToString() != "-" &&
                !float.TryParse(dataGridViewRow.Cells[COL_RELDEFAULT].Value.ToString(), out float result)))
            {

                isCorrect = false;
            }
            if ((dataGridViewRow.Cells[COL_COVINCREMENT].Value == null) || (dataGridViewRow.Cells[COL_COVINCREMENT].Value.ToString() != "-" &&
               !float.TryParse(dataGridViewRow.Cells[COL_COVINCREMENT].Value.ToString(), out float result1)))
            {
                isCorrect = false;
            }
            if ((dataGridViewRow.Cells[COL_NUMSTATES].Value == null) ||
                (dataGridViewRow.Cells[COL_NUMSTATES].Value.ToString() != "-" && !int.TryParse(dataGridViewRow.Cells[COL_NUMSTATES].Value.ToString(), out int result2)))
            {
                isCorrect = false;
            }
            // Analog rows, identified by the literal type texts, get editable units and COV, no
            // state table, and "-" states.
            if ((dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "0: AI") ||
                dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "1: AO" || dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "2: AV")
            {
                //Analog values can have units and cov increment
                //ANALOG INPUT (0)
                //ANALOG OUTPUT (1)
                //ANALOG VALUE (2)

                row.Cells[COL_UNITS].ReadOnly = false;
                row.Cells[COL_MAPVALUE].ReadOnly = true;
                row.Cells[COL_MAPVALUE].Value = "-";
                row.Cells[COL_COVINCREMENT].ReadOnly = false;
                row.Cells[COL_NUMSTATES].Value = "-";
                row.Cells[COL_NUMSTATES].ReadOnly = true;
            }
            else
            {
                // Non-analog rows lose their units (-1) and COV ("-"), and the state-table cell
                // becomes editable.
                row.Cells[COL_UNITS].ReadOnly = true;
                row.Cells[COL_UNITS].Value = -1;
                row.Cells[COL_MAPVALUE].ReadOnly = false;
                row.Cells[COL_COVINCREMENT].ReadOnly = true;
                row.Cells[COL_COVINCREMENT].Value = "-";
                //si lutindex=-1 puedo editar el número de states.
                if(row.Cells[COL_MAPVALUE].Value.ToString()!="-")
                {
                    // Once a state table is chosen, the number of states comes from it and is
                    // locked. With "-", the cell's current read-only state is kept.
                    row.Cells[COL_NUMSTATES].ReadOnly = true;
                }
            }

            //Relinquish default is editable only for output binary and outputs values
            if ((dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "2: AV") ||   //Analog value
                (dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "5: BV") ||   //Binary value
                (dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "19: MV") ||    //Multistate value
                (dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "0: AI") ||    //Analog input
                (dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "3: BI") ||    //Binary input
                (dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "13: MI"))    //Multistate input
            {
                // Inputs and value types (AI, AV, BI, BV, MI, MV) have no relinquish default and
                // show "-"; the other types fall through to the output branch.
                row.Cells[COL_RELDEFAULT].ReadOnly = true;
                row.Cells[COL_RELDEFAULT].Value = "-";
            }
            else
            {
                // A multistate output needs a relinquish default of at least 1, so "-" or "0"
                // becomes "1".
                if (dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "14: MO")
                {
                    //MultistateOutput must have some valid RD value
                    if ((dataGridViewRow.Cells[COL_RELDEFAULT].Value.ToString() == "-") ||
                        (dataGridViewRow.Cells[COL_RELDEFAULT].Value.ToString() == "0"))
                    {
                        row.Cells[COL_RELDEFAULT].Value = "1";
                    }
                }
                else
                {
                    // Other outputs turn "-" into "0". For example, a BO showing "-" becomes "0".
                    if (dataGridViewRow.Cells[COL_RELDEFAULT].Value.ToString()=="-")
                    {
                        row.Cells[COL_RELDEFAULT].Value = "0";
                    }
                    
                
                }
                row.Cells[COL_RELDEFAULT].ReadOnly = false;

                
            }

    
            BacnetType? internalType;

            // These type-change adjustments run only when the type column itself was edited and
            // its text parses to a type.
            if ((indexChanged == COL_BACTYPE) && (JalvirixBACnet.ValidTypeFromString(dataGridViewRow.Cells[COL_BACTYPE].Value.ToString(),out internalType)))
            {
                if ((internalType!=null) && ((((BacnetType)internalType) == BacnetType.AI) ||
                    (((BacnetType)internalType) == BacnetType.AO) || (((BacnetType)internalType) == BacnetType.AV))) //Analog
                {
                    // A blank unit (-1) receives a fixed default index, a blank COV becomes "0",
                    // and the states become "-".
                    if (Convert.ToInt32(dataGridViewRow.Cells[COL_UNITS].Value) == -1)
                    {
                        //Units are editable. If they are blank, fill this field with a default unit
                        row.Cells[COL_UNITS].Value = 95;
                    }
                    row.Cells[COL_UNITS].ReadOnly = false;
                    row.Cells[COL_MAPVALUE].Value = "-";
                    if (dataGridViewRow.Cells[COL_COVINCREMENT].Value.ToString()=="-")
                    {
                        row.Cells[COL_COVINCREMENT].Value = "0";
                    }
                    row.Cells[COL_COVINCREMENT].ReadOnly = false;

                    row.Cells[COL_NUMSTATES].Value = "-";
                    row.Cells[COL_NUMSTATES].ReadOnly = true;
                }
                else
                {
                    row.Cells[COL_UNITS].Value = (-1);
                    row.Cells[COL_UNITS].ReadOnly = true;
                    row.Cells[COL_COVINCREMENT].Value = "-";
                    row.Cells[COL_COVINCREMENT].ReadOnly = true;
                    row.Cells[COL_MAPVALUE].ReadOnly = false;
                    // BacObjects[configId] still holds the old type, because SaveThisRow has not
                    // yet run. Switching between the binary and multistate families clears the
                    // table, since the index would point into a different list.
                    if(JalvirixBACnet.ObjectIsBinary(BacObjects[configId])&& ((internalType!=null)&& JalvirixBACnet.TypeIsMultistate((BacnetType)internalType)) ||
                        (JalvirixBACnet.ObjectIsMultistate(BacObjects[configId]) && ((internalType != null) && JalvirixBACnet.TypeIsBinary((BacnetType)internalType))))
                    {
                        row.Cells[COL_MAPVALUE].Value = "-";
                    }

                    /*State Value*/
                    if ((dataGridViewRow.Cells[COL_NUMSTATES].Value.ToString()=="-") ||
                        (dataGridViewRow.Cells[COL_NUMSTATES].Value.ToString() == "2"))
                    {
                        // A new multistate type with "-" or "2" states and no table gets 65535
                        // editable states.
                        if ((internalType != null) && (
                            (((BacnetType)internalType) == BacnetType.MI) ||
                                (((BacnetType)internalType) == BacnetType.MO) ||
                                (((BacnetType)internalType) == BacnetType.MV)))
                        {
                            if (row.Cells[COL_MAPVALUE].Value.ToString() == "-")
                            {
                                row.Cells[COL_NUMSTATES].Value = 65535;
                                row.Cells[COL_NUMSTATES].ReadOnly = false;
                            }
                        }
                    }

                    // Any binary type gets 2 states, locked.
                    if ((internalType!=null) &&
                    ((((BacnetType)internalType) == BacnetType.BI) || (((BacnetType)internalType) == BacnetType.BO)
                                    || (((BacnetType)internalType) == BacnetType.BV)))
                    {
                        //Binary objects have 2 states
                        row.Cells[COL_NUMSTATES].Value = 2;
                        row.Cells[COL_NUMSTATES].ReadOnly = true;
                    }
                }
            }
            // The non-short-circuit & evaluates both sides. This block runs only when the
            // state-table column changed and no earlier check failed.
            if ((indexChanged == COL_MAPVALUE) & isCorrect)
            {
                // "-" gives -1. Any other text must start with "index:", or ParseLutIndex throws.
                int idxMap = ParseLutIndex(row.Cells[COL_MAPVALUE].Value.ToString());

                if ((dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "13: MI") ||   //MSI
                    (dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "14: MO") ||   //MSO
                    (dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "19: MV"))     //MSV
                {
                    //If multistate and Lut is changed, NumStates also
                    if (idxMap==-1)
                    {
                        // With no table, a multistate object gets 65535 editable states; with a
                        // table, it takes that table's ElementsCount, locked.
                        row.Cells[COL_NUMSTATES].Value = ushort.MaxValue;   //num states can be manually edited
                        row.Cells[COL_NUMSTATES].ReadOnly = false;
                    }
                    else
                    {
                        //object inherits the number  of states of the state
                        row.Cells[COL_NUMSTATES].Value = MultiStateValues[idxMap].ElementsCount.ToString();
                        row.Cells[COL_NUMSTATES].ReadOnly = true;
                    }

                }
                else if ((dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "3: BI") ||   //BI
                    (dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "4: BO") ||   //BO
                    (dataGridViewRow.Cells[COL_BACTYPE].Value.ToString() == "5: BV"))   //BV
                {
                    //If binary and Lut is changed, comboitems of state is also affected
                    if (idxMap==-1)
                    {
                        // A binary object shows "-" states without a table and "2" with one, and
                        // the cell is always locked.
                        row.Cells[COL_NUMSTATES].Value = "-"; //state empty
                    }
                    else
                    {
                        row.Cells[COL_NUMSTATES].Value = "2"; //num states binary is 2
                    }
                    row.Cells[COL_NUMSTATES].ReadOnly = true;   //readonly for binary objects
                    
                }
            }

            return row;
        }

        /// <summary>
        /// Indicates if values can be copied in more than one row at a time
        /// (for multiedition care)
        /// </summary>
        /// <param name="columnIndex">Column to multiedit</param>
        /// <returns>True if current protocols allows multisedition</returns>
        internal bool CheckColumnMultiselect(int columnIndex)
        {
            // Every column allows multi-row editing; CheckThisValue applies the per-row
            // restrictions.
            return true;
        }

        /// <summary>
        /// Pars a modified and checked row in object parameters.
        /// Only changes parameters that are not dependent from others
        /// </summary>
        /// <param name="tempDataRow">Changed row</param>
        /// <param name="indexChanged">Column indx changed</param>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int indexChanged)
        {
            
            // indexChanged is used as the BacObjects position being replaced, not as a column. The
            // copy starts from the current object, so fields not set below (gateway, MAP, filters,
            // operations, prefix, flags) come from that copy.
            BACNetSrvObject auxObject = new BACNetSrvObject(BacObjects[indexChanged]);

            // The IDs come from the 1-based column 0, so ConfigID = shown value - 1.
            auxObject.ConfigID = (short)(Convert.ToInt32(tempDataRow.Cells[COL_CONFIGID].Value.ToString()) - 1);
            auxObject.ExternalID = auxObject.ConfigID;
            auxObject.Name = tempDataRow.Cells[COL_BACNAME].Value.ToString();
            if (tempDataRow.Cells[COL_DESCRIPTION].Value == null)
            {
                auxObject.Description = "";
            }
            else
            {
                auxObject.Description = tempDataRow.Cells[COL_DESCRIPTION].Value.ToString();
            }
            auxObject.TypeIndex = JalvirixBACnet.ParseBacType(tempDataRow.Cells[COL_BACTYPE].Value.ToString());
            auxObject.BacInstance = Convert.ToInt32(tempDataRow.Cells[COL_BACID].Value.ToString());
            auxObject.Active = Convert.ToBoolean(tempDataRow.Cells[COL_ENABLED].Value);
            // The units cell must hold an int index, as PopulateCellUnits and CheckThisRow store
            // it; the private helper leaves the description empty.
            auxObject.BacUnits = GetUnitsFromIndex((int)tempDataRow.Cells[COL_UNITS].Value);
            auxObject.NcConfig.NotificationIndex =ParseLutIndex(tempDataRow.Cells[COL_NC].Value.ToString());
            auxObject.LutIndex = ParseLutIndex(tempDataRow.Cells[COL_MAPVALUE].Value.ToString());
            auxObject.StatesCount = GetNumOfStatesFromString(tempDataRow.Cells[COL_NUMSTATES].Value.ToString());
            auxObject.RelinquishDefault=GetRDFromString(tempDataRow.Cells[COL_RELDEFAULT].Value.ToString());
            auxObject.Cov = GetCOVIncrementFromString(tempDataRow.Cells[COL_COVINCREMENT].Value.ToString());
            // ObjectID is recomputed so that a changed type or instance is reflected; Prefix is
            // not recomputed.
            auxObject.ObjectID = JalvirixBACnet.GetObjectID(auxObject.TypeIndex, auxObject.BacInstance);
            
            BacObjects[indexChanged] = auxObject;

        }


        private float GetRDFromString(string s)
        {
            // "0,5" becomes "0.5" and is parsed invariantly to 0.5, and "-" becomes -1.
            // Non-numeric text throws FormatException. GetCOVIncrementFromString follows the same
            // rules.
            s=s.Replace(',', '.');
            float result;
            if (s == "-")
            {
                result = -1;
            }
            else
            {
                // Invariant parsing after the comma replacement gives the same result on every
                // locale.
                result = Convert.ToSingle(s,CultureInfo.InvariantCulture);
            }

            return result;
        }

        private float GetCOVIncrementFromString(string s)
        {
            s = s.Replace(',', '.');
            float result;
            if (s == "-")
            {
                result = -1;
            }
            else
            {
                result = Convert.ToSingle(s,CultureInfo.InvariantCulture);
            }

            return result;
        }

        private int GetNumOfStatesFromString(string s)
        {
            int result;
            if (s =="-")
            {
                result = -1;
            }
            else
            {
                // Parsing uses the current culture, and non-numeric text throws.
                result = Convert.ToInt32(s);
            }

            return result;
        }

        internal bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, bool allowChangeType=false, bool allowChangeUnits=false)
        {
            // When pasting the state-table value across rows, each target must be in the same
            // family (multistate or binary) as the first row. An analog first row always returns
            // false.
            if (columnIndex== COL_MAPVALUE)
            {
                if (JalvirixBACnet.ObjectIsMultistate(BacObjects[firstRowIndex]))
                {
                    //all the nodes shoudl be multistate (represented by the same grid box)
                    if (JalvirixBACnet.ObjectIsMultistate(BacObjects[rowIndex]))
                    {
                        return true;
                    }
                }
                else if (JalvirixBACnet.ObjectIsBinary(BacObjects[firstRowIndex]))
                {
                    if (JalvirixBACnet.ObjectIsBinary(BacObjects[rowIndex]))
                    {
                        return true;
                    }
                }
                return false;

            }
            // Type and units can be multi-edited only when the caller explicitly allows it; all
            // other columns return true.
            if (columnIndex==COL_BACTYPE)
            {
                if (!allowChangeType)
                {
                    return false;
                }
            }

            if (columnIndex == COL_UNITS)
            {
                if (!allowChangeUnits)
                {
                    return false;
                }
            }
                return true;
        }

        /// <summary>
        /// Read the info in a datagridview row and generate an uniquxe BacnetObject
        /// </summary>
        /// <param name="row">Selected grid row</param>
        /// <param name="offsetColumn">Starting column. If commonParameters is selected, 
        /// all mandatory parameters have to be forced, and only the configuration columns
        /// are parsed
        /// </param>
        /// <param name="offsetCfgId">Offset to be added to first config id of the object</param>
        /// <param name="isError">If true, it will mark the object as an error signlal</param>
        /// <returns>BACnet server object with info</returns>
        internal BACNetSrvObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, 
            bool isError=false,bool isCommonVirtual=false)
        {
            // offsetColumn shifts every column constant; for example, with offset 2 the name is
            // read from column 7. MAP, filters and operations always come from the row's
            // second-to-last cell, whatever the offset.
            BACNetSrvObject auxObject = new BACNetSrvObject(new BACNetSrvObject());
            auxObject.ConfigID =(short)offsetCfgId;
            auxObject.ExternalID = auxObject.ConfigID;
            if (row.Cells[COL_BACNAME + offsetColumn].Value == null)
            {
                auxObject.Name = "";
            }
            else
            {
                auxObject.Name = TypeUtils.GetStringWithTruncate(row.Cells[COL_BACNAME + offsetColumn].Value.ToString(), MAX_BACNAME_LENGTH);
            }
            // Unlike SaveThisRow, units are read from their full display text here, not from an
            // index.
            auxObject.TypeIndex = JalvirixBACnet.ParseBacType(row.Cells[COL_BACTYPE + offsetColumn].Value.ToString());
            auxObject.NcConfig = new NotificationClassConfig();
            auxObject.BacInstance = Convert.ToInt32(row.Cells[COL_BACID + offsetColumn].Value.ToString());
            auxObject.Active = Convert.ToBoolean(row.Cells[COL_ENABLED + offsetColumn].Value);
            auxObject.Description = row.Cells[COL_DESCRIPTION + offsetColumn].Value.ToString();
            // Text that does not resolve yields the units that GetUnitsFromFullString returns for
            // unknown input.
            auxObject.BacUnits = JalvirixBACnet.GetUnitsFromFullString(row.Cells[COL_UNITS + offsetColumn].Value.ToString());
            auxObject.NcConfig.NotificationIndex = ParseLutIndex(row.Cells[COL_NC + offsetColumn].Value.ToString());
            auxObject.LutIndex = ParseLutIndex(row.Cells[COL_MAPVALUE + offsetColumn].Value.ToString());
            // MAP index, filters and operations all parse the same cell text, and the flags passed
            // to ConvertStringToConversion pick which part is returned.
            auxObject.MapIndex =
                JalvirixConversion.ConvertStringToMapIndex(row.Cells[(row.Cells.Count - 2)].Value.ToString());
            auxObject.StatesCount = GetNumOfStatesFromString(row.Cells[COL_NUMSTATES + offsetColumn].Value.ToString());
            auxObject.RelinquishDefault = GetRDFromString(row.Cells[COL_RELDEFAULT + offsetColumn].Value.ToString());
            auxObject.Cov = GetCOVIncrementFromString(row.Cells[COL_COVINCREMENT + offsetColumn].Value.ToString());
            auxObject.ObjectID = JalvirixBACnet.GetObjectID(auxObject.TypeIndex, auxObject.BacInstance);
            auxObject.FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true,
                    row.Cells[(row.Cells.Count - 2)].Value.ToString());
            auxObject.OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false,
                    row.Cells[(row.Cells.Count - 2)].Value.ToString());
            //conversion ID is not used in new protocol
            auxObject.ConversionID = MAX_TOTAL_BYTES_DESCRIPTION;
            // isError takes priority over isCommonVirtual. Error signals are fixed and virtual but
            // not general; common virtual objects are also general; imported rows clear all three
            // flags.
            if (isError)
            {
                auxObject.IsFixed = true;
                auxObject.IsVirtual = true;
                auxObject.IsGeneral = false;
            }
            else if (isCommonVirtual)
            {
                auxObject.IsFixed = true;
                auxObject.IsVirtual = true;
                auxObject.IsGeneral = true;
            }
            else
            {
                auxObject.IsFixed = false;
                auxObject.IsVirtual = false;
                auxObject.IsGeneral = false;

            }
            return auxObject;
        }

        internal void SetThisBACName(int idx, string fixedName, bool isCustomName)
        {
            // BacObjects is not modified here. Only the event carries the new name to whoever
            // updates the grid.
            BACNetSrvObject xObject = new BACNetSrvObject(BacObjects[idx]);
            // A custom name keeps the object's current name and leaves the cell editable;
            // otherwise fixedName is shown and locked. With no subscribers, nothing happens.
            UpdateObjectInDataGridView?.Invoke(new CellModificationModel() { ColIndex = COL_BACNAME,
                NewValue = isCustomName ? xObject.Name : fixedName, ObjIndex = xObject.ConfigID, ReadOnly = !isCustomName }, new EventArgs());
        }

        public override bool GetWriteEnabled(int index)
        {
            // Only input objects are write-disabled; every other type, including values and analog
            // outputs, returns true.
            if (JalvirixBACnet.ObjectIsInput(BacObjects[index]))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private BACUnits GetUnitsFromIndex(int units)
        {
            // The units object holds just the index, with an empty description.
            BACUnits buits = new BACUnits();
            try
            {
                buits.Index = units;
                buits.Description = "";
                return buits;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return null;
            }
        }

        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
                // The indices are appended to the caller's list, each shifted by offset, for the
                // config ID, description, name, type, instance and MAC columns.
                visibleCols.Add(COL_CONFIGID + offset);   //index
                visibleCols.Add(COL_DESCRIPTION + offset);     //Description
                visibleCols.Add(COL_BACNAME + offset);     //name
                visibleCols.Add(COL_BACTYPE + offset);     //type
                visibleCols.Add(COL_BACID + offset);     //instance
                visibleCols.Add(COL_MACADDR + offset);     //instance
        }

        /// <summary>
        /// "-" gives -1. Otherwise the number before the first colon is returned, so "2: Off; On"
        /// gives 2. Unlike GetIndexFromString, malformed text throws instead of returning -1. The
        /// NC column is parsed the same way.
        /// </summary>
        private int ParseLutIndex(string v)
        {
            if (v == "-")
            {
                return -1;
            }
            else
            {
                // Text without a colon, such as "5", parses whole.
                return Convert.ToInt32(v.Split(':')[0]);
            }
        }

        /// <summary>
        /// Update the config index after a row is deleted in the internal grid. A virtual update row will be added by external
        /// and then thw config ID will be updated again
        /// </summary>
        /// <param name="offset">Index of the first row to be updated</param>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            // Only objects after offset are shifted; the one at offset keeps its ID. For example,
            // offset 3 with increment -1 lowers the ConfigID and ExternalID of objects 4 and up by
            // one. increment may be negative.
            for (int i=offset+1;i< BacObjects.Count;i++)
            {
                int aux = BacObjects[i].ConfigID + increment;
                BACNetSrvObject newObject=new BACNetSrvObject(BacObjects[i]);
                newObject.ConfigID =(short)aux;
                newObject.ExternalID = (short)aux;
                BacObjects[i] = newObject;

            }

        }

        internal IXLWorksheet GetExcelSheet(XLWorkbook wb)
        {
            // ClosedXML throws if the workbook already has a sheet with this name, so the method
            // can be called only once per workbook.
            IXLWorksheet objectsSheet = wb.Worksheets.Add("BACnet Server");
            objectsSheet.Cell(1, 1).Value = "Units";
            objectsSheet.Cell(1, 1).Style.Font.Bold = true;
            objectsSheet.Cell(1, 1).WorksheetColumn().Width = 100;
            DataGridViewComboBoxCell g = new DataGridViewComboBoxCell();
            // The unit texts come from a combo cell filled by PopulateUnitsComboBox. They are
            // written from row 2 down, under the bold "Units" header in A1.
            g = JalvirixBACnet.PopulateUnitsComboBox(g);
            for (int i = 0; i < g.Items.Count; i++)
            {
                objectsSheet.Cell(i+2, 1).Value = g.Items[i];
            }
            return objectsSheet;
        }

        internal bool VisibleSummaryCol(int index)
        {
            if (index == COL_CONFIGID)
            {
                return true;
            }
            if (index == COL_BACNAME)
            {
                return true;
            }
            if (index == COL_BACTYPE)
            {
                return true;
            }
            if (index == COL_BACID)
            {
                return true;
            }
            if (index == COL_UNITS)
            {
                return true;
            }

            return false;
        }

        internal static void AddPriorityCell(DataGridViewRow aux, bool internalEnabled)
        {
            #region PRIORITY
            // The choice is made on the text of cell 4 as it was before insertion; a capital "O"
            // anywhere in it selects the priority combo. Inserting at position 1 shifts every
            // later cell right by one, so this class's column constants no longer line up with
            // that row.
            if (aux.Cells[4].Value.ToString().Contains("O"))
            {
                var newComboCell2 = new DataGridViewComboBoxCell();
                newComboCell2.Style.BackColor = Color.White;
                newComboCell2.FlatStyle = FlatStyle.Flat;

                // The choices are priorities 1 to 16 plus "RD", with "16" selected by default.
                newComboCell2.Items.Add("1");
                newComboCell2.Items.Add("2");
                newComboCell2.Items.Add("3");
                newComboCell2.Items.Add("4");
                newComboCell2.Items.Add("5");
                newComboCell2.Items.Add("6");
                newComboCell2.Items.Add("7");
                newComboCell2.Items.Add("8");
                newComboCell2.Items.Add("9");
                newComboCell2.Items.Add("10");
                newComboCell2.Items.Add("11");
                newComboCell2.Items.Add("12");
                newComboCell2.Items.Add("13");
                newComboCell2.Items.Add("14");
                newComboCell2.Items.Add("15");
                newComboCell2.Items.Add("16");
                newComboCell2.Items.Add("RD");
                newComboCell2.ReadOnly = false;
                newComboCell2.Value = "16";
                // Inserting before any later cells keeps the priority cell at index 1 in both
                // branches.
                aux.Cells.Insert(1, newComboCell2);
            }
            else
            {
                DataGridViewCell cell1 = new DataGridViewTextBoxCell();
                cell1.Style.BackColor = Color.White;
                aux.Cells.Insert(1, cell1);
                // The background is set to white and then to LightGray, and the last assignment is
                // the one that applies.
                cell1.Style.BackColor = Color.LightGray;
                cell1.ReadOnly = true;
            }
            #endregion
        }

        public override bool SortByNumber(int index)
        {
            // These columns hold numbers and sort numerically; the others sort as text.
            if (index == COL_CONFIGID) return true;
            if (index == COL_BACID) return true;
            if (index == COL_MACADDR) return true;
            if (index == COL_COVINCREMENT) return true;
            if (index == COL_RELDEFAULT) return true;
            if (index == COL_NUMSTATES) return true;
            return false;
        }

        /// <summary>
        /// Parse a string of a different server protocol change of value and return the associated ID Parse a change of value line
        /// 
        /// </summary>
        /// <param name="line">Different protocol change of value</param>
        /// <param name="gwIndex">Configured gateway index</param>
        /// <param name="value">(ref) Object value</param>
        /// <param name="id">(ref) Config object index</param>
        /// <param name="optParam1">(ref) Optional parameters (depending on the protocol)</param>
        internal void ParseInternalChangeOfValue(string line, int gwIndex, ref double value, ref int id,
            ref int optParam1)
        {
            // The expected line has the form "prefix:HEXID=value;...;opt", split at the first '='
            // and then at ';'. For example, "0BS:0000000A=21.5;0;3" gives ObjectID 10, value 21.5
            // and optParam1 3.
            string[] aux = line.Split('=');
            // The object ID is the hex text after the first colon of the left part.
            int objectID = Int32.Parse(aux[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);
            // id is the list index of the object with that ObjectID on the same gateway, or -1
            // when none matches.
            id = BacObjects.FindIndex(x => ((x.ObjectID == objectID)&&(x.GatewayIndex==gwIndex)));

            // The value "f" maps to 255. Any other text is parsed as an invariant float and throws
            // if it is not numeric.
            if (aux[1].Split(';')[0] == "f")
            {
                value = 255;
            }
            else
            {
                value = float.Parse(aux[1].Split(';')[0], CultureInfo.InvariantCulture.NumberFormat);
            }

            // optParam1 is set only when there are exactly three ';' fields; otherwise the
            // caller's value is kept.
            if (aux[1].Split(';').Length == 3)
            {
                optParam1 = Convert.ToInt32(aux[1].Split(';')[2]);
            }

        }

        /// <summary>
        /// Given an internal value and a config index, create a valid line for internalProtocol
        /// </summary>
        /// <param name="value">Bacnet object value</param>
        /// <param name="objConfigID">Bacnetobject configindex</param>
        /// <param name="priority">Priority</param>
        /// <returns>Valid set value line for internalprotocol</returns>

        internal string CreateInternalUpdateValueLine(string value, int objConfigID,string priority)
        {
            string val = "";
            // The object is found by ConfigID, not by list position. A missing object or an empty
            // helper result yields "", without the prefix.
            var auxiliarObject = BacObjects.FirstOrDefault(x => x.ConfigID == objConfigID);
            if (auxiliarObject != null)
            {
                val = JalvirixBACnet.CreateSignalViewerLineNoPrefix(auxiliarObject, value,priority);
            }
            if (val == "")
            {
                return "";
            }

            // Successful lines are prefixed "0BS:", the same prefix used for ask-value lines and
            // expected by ParseInternalChangeOfValue's split at ':'.
            return "0BS:" + val;
        }

        internal string CreateInternalAskValueLine(int objConfigID)
        {
            string ObjectId = null;
            var auxiliarObject = BacObjects.Find(x => x.ConfigID == objConfigID);
            if (auxiliarObject != null)
            {
                // ObjectID is written as uppercase hex padded to 8 digits, so ObjectID 10 gives
                // "0000000A" and the line becomes "0BS:0000000A?".
                ObjectId = auxiliarObject.ObjectID.ToString("X");
                ObjectId = ObjectId.PadLeft(8, '0');
            }

            // When no object matches, the null ID concatenates as empty text, giving "0BS:?".
            return "0BS:" + ObjectId + "?";
        }

        internal bool CheckMinimumObjectEnabled()
        {
            // A null or empty list, or one with no active object, returns false.
            if (BacObjects != null)
            {
                if (BacObjects.Exists(x => x.Active))
                {
                    return true;
                }
            }

            return false;
        }

        internal int GetIdToInsert(int gatewayIndex)
        {

            // The new ID goes right after the highest ConfigID among objects on lower gateway
            // indices. For example, with gateway 0 holding IDs 0 to 4 and gateway 1 holding 5 to
            // 7, inserting for gateway 1 gives 5, for gateway 2 gives 8, and for gateway 0 gives
            // 0.
            List<BACNetSrvObject> BacObjectList = BacObjects.Where(x => x.GatewayIndex < gatewayIndex).ToList();
            if (BacObjectList.Count > 0)
            {
                // Sorting by ConfigID rather than taking the last matching element keeps this
                // correct even when list order and IDs differ.
                return BacObjectList.OrderByDescending(x=>x.ConfigID).First().ConfigID + 1;
            }
            else
            {
                return 0;
            }

        }

        internal bool CheckBacNetParams(out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = null;
            warningMessage = null;
            showWarning = false;

            // A repeated device instance among gateways raises a warning, not an error.
            if (Gateways.Select(x=>x.BacConfig.DevInstance).Distinct().Count()!=Gateways.Count)
            {
                showWarning = true;
                warningMessage = Resources.warning_repeatedDevId;
            }

            // A repeated MAC address also warns; when both repeat, this message replaces the
            // device-instance one.
            if (Gateways.Select(x => x.BacConfig.MacAddress).Distinct().Count() != Gateways.Count)
            {
                showWarning = true;
                warningMessage = Resources.warning_repeatedMac;
            }

            // An empty password is an error only when NoPassword is false. The warning outputs
            // stay set even when this returns false.
            if (Gateways.Any(x => (string.IsNullOrEmpty(x.BacConfig.Password)) && (!x.BacConfig.NoPassword)))
            {
                errorMessage = Resources.warning_emptyPassword;
                return false;
            }

            return true;
        }

        public override void LoadFormOptions(Form internalForm)
        {
            // The cast throws InvalidCastException if the form was not created by GetMyForm. Nodes
            // and gateways are passed in before the gateway control is refreshed.
            frmInternalBacArray auxForm = (frmInternalBacArray)internalForm;
            auxForm.InitializeNodes(Nodes);
            auxForm.InitializeGateways(Gateways);
            auxForm.UpdateGatewaysControl();
        }

        public override bool CheckIntegrityXBL(XblNode xblProtocolNode)
        {
            // No integrity check runs for this protocol; every node is accepted.
            return true;
        }

        internal BACNetSrvObject GetObjectFromIdTable(BACNetObjectIDStruct idStruct)
        {
            // Entries are matched back by ObjectID in EnabledBacObjects, and Find returns null
            // when there is no match. Entries built from ErrorSignals therefore give null unless
            // an enabled object has the same ObjectID.
            return EnabledBacObjects.Find(x => x.ObjectID == idStruct.ObjectID);
        }

    }
}
