using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using QuameTix.Enums;
using QuameTix.Protocols.BAC;

namespace QuameTix
{
    /// <summary>
    /// Builds, copies, checks and stores the filters and operations (conversions) that a signal
    /// pair applies between its internal and external object.
    ///
    /// A list of conversion references is written as "index,inverted" pairs joined by ';', the
    /// inverted flag being 1 or 0: "3,0;7,1". This is the form of IdxFilters and IdxOperations in
    /// the project file, and an empty list is an empty text.
    ///
    /// The conversions text of a grid row joins the four lists of the pair and the BACnet state
    /// map index with '|', in this order:
    ///     internal filters | internal operations | external filters | external operations | map
    /// for example "0,0;1,1|2,0||1,1;0,1|-1". The map index is -1 when there is none, and a text
    /// of the four lists alone reads as map -1. A row without conversions holds an empty text.
    /// </summary>
    public static partial class JalvirixConversion
    {
        #region Constants

        private const char LIST_SEPARATOR = '|';
        private const char ID_SEPARATOR = ';';
        private const char FLAG_SEPARATOR = ',';
        private const int NO_MAP = -1;
        // The map index a BACnet object keeps when it has no state map.
        private const int NO_MAP_STORED = 255;

        // Bit of a LUT_REMAP's Param2 that runs the table from outputs to inputs. Bit 2 (2) and bit
        // 3 (4) of the same parameter choose the inverse and direct default values.
        private const int LUT_REMAP_INVERTED_FLAG = 1;

        #endregion

        #region Conversions and remappings

        public static Conversion CreateConversion(int index, ConversionType type, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
        {
            return new Conversion
            {
                Index = index,
                Description = type.ToString() + "_" + index.ToString(),
                Type = type,
                Param1 = param1,
                Param2 = param2,
                Param3 = param3,
                Param4 = param4,
                IsLastConversion = false
            };
        }

        /// <summary>
        /// Input i maps to output i. Only the first numOfElements values of each array are kept.
        /// </summary>
        public static RemapLut CreateRemapping(int index, int numOfElements, float defaultInput = 0, float invDefault = 0, float[] stateTexts = null, float[] outputs = null)
        {
            RemapLut remap = new RemapLut
            {
                Index = index,
                NumberOfElements = numOfElements,
                DefaultInput = defaultInput,
                invDefault = invDefault,
                InputValues = new List<float>(),
                OutputValues = new List<float>()
            };

            for (int i = 0; i < numOfElements; i++)
            {
                remap.InputValues.Add(stateTexts[i]);
                remap.OutputValues.Add(outputs[i]);
            }

            return remap;
        }

        /// <summary>
        /// A new filter that passes 1 when the value equals 0, named after its position.
        /// </summary>
        public static Conversion CreateDefaultFilter(int index)
        {
            return new Conversion
            {
                Index = index,
                Description = "Filter_" + index.ToString(),
                Type = ConversionType.FILTER,
                Param1 = 0,
                Param2 = (float)ComparisonType.EQUAL,
                Param3 = 0,
                Param4 = 0
            };
        }

        /// <summary>
        /// A new operation that leaves the value as it is (x * 10^0 * 1 + 0), named after its
        /// position.
        /// </summary>
        public static Conversion CreateDefaultOperation(int index)
        {
            return new Conversion
            {
                Index = index,
                Description = "Operation_" + index.ToString(),
                Type = ConversionType.ARITH,
                Param1 = 0,
                Param2 = 1,
                Param3 = 0,
                Param4 = 0
            };
        }

        /// <summary>
        /// True when list holds a conversion of the same type and parameters (the description and
        /// index do not count); index is its position, or -1.
        /// </summary>
        public static bool ConversionContained(Conversion conversion, List<Conversion> conversions, out int index)
        {
            index = conversions.FindIndex(c => c.Type == conversion.Type
                                               && c.Param1 == conversion.Param1
                                               && c.Param2 == conversion.Param2
                                               && c.Param3 == conversion.Param3
                                               && c.Param4 == conversion.Param4);
            return index != -1;
        }

        /// <summary>
        /// Gives the position of an equal conversion, or appends a copy named descriptionPrefix
        /// followed by its position, e.g. "V4_3".
        /// </summary>
        public static void AddConversionIfNotContained(Conversion conversion, List<Conversion> conversions, out int index, string descriptionPrefix)
        {
            if (ConversionContained(conversion, conversions, out index))
                return;

            Conversion newConversion = new Conversion(conversion);
            index = conversions.Count;
            newConversion.Index = index;
            newConversion.Description = descriptionPrefix + index.ToString();
            newConversion.IsLastConversion = false;
            conversions.Add(newConversion);
        }

        /// <summary>
        /// Appends to activeConversions the chain the gateway runs for one object and returns the
        /// position of its first entry, or of an equal chain already there. The chain is the
        /// object's own filters (not inverted), then its operations in order, then the filters of
        /// the other side (inverted), and its last entry is marked. This is the order
        /// frmSelectConversion tests a value in. An inverted SCALE swaps its ranges, an inverted
        /// ARITH becomes its inverse (x - p3) / (p2 * 10^p1), an inverted LUT_REMAP sets its
        /// table-reversed bit; LOGICAL is the same both ways. References outside the lists are
        /// left out; with none left, 255 (no conversion) is returned.
        /// </summary>
        public static int CreateConversionList(List<ConversionId> filterIDs, List<ConversionId> operationIDs, List<Conversion> filters, List<Conversion> operations, List<Conversion> activeConversions)
        {
            List<Conversion> chain = new List<Conversion>();

            foreach (ConversionId id in filterIDs)
            {
                if (!id.IsInverted && id.ConversionIndex >= 0 && id.ConversionIndex < filters.Count)
                    chain.Add(new Conversion(filters[id.ConversionIndex]));
            }
            foreach (ConversionId id in operationIDs)
            {
                if (id.ConversionIndex >= 0 && id.ConversionIndex < operations.Count)
                {
                    Conversion operation = new Conversion(operations[id.ConversionIndex]);
                    if (id.IsInverted)
                        InvertOperation(operation);
                    chain.Add(operation);
                }
            }
            foreach (ConversionId id in filterIDs)
            {
                if (id.IsInverted && id.ConversionIndex >= 0 && id.ConversionIndex < filters.Count)
                    chain.Add(new Conversion(filters[id.ConversionIndex]));
            }

            if (chain.Count == 0)
                return 255;

            for (int i = 0; i < chain.Count; i++)
                chain[i].IsLastConversion = (i == chain.Count - 1);

            int existing = FindChain(chain, activeConversions);
            if (existing != -1)
                return existing;

            int start = activeConversions.Count;
            for (int i = 0; i < chain.Count; i++)
            {
                chain[i].Index = start + i;
                activeConversions.Add(chain[i]);
            }
            return start;
        }

        private static void InvertOperation(Conversion operation)
        {
            switch (operation.Type)
            {
                case ConversionType.SCALE:
                    float minIn = operation.Param1;
                    float maxIn = operation.Param2;
                    operation.Param1 = operation.Param3;
                    operation.Param2 = operation.Param4;
                    operation.Param3 = minIn;
                    operation.Param4 = maxIn;
                    break;
                case ConversionType.ARITH:
                    if (operation.Param2 == 0)
                    {
                        // x * 0 has no inverse; as the editor shows it, the result is 0.
                        operation.Param3 = 0;
                        break;
                    }
                    double factor = Math.Pow(10, operation.Param1) * operation.Param2;
                    operation.Param3 = (float)(-operation.Param3 / factor);
                    operation.Param2 = 1 / operation.Param2;
                    operation.Param1 = -operation.Param1;
                    break;
                case ConversionType.LUT_REMAP:
                    operation.Param2 = (uint)operation.Param2 ^ LUT_REMAP_INVERTED_FLAG;
                    break;
            }
        }

        /// <summary>
        /// Position of a chain equal to chain in activeConversions, or -1. Chains start at 0 and
        /// after each entry marked last.
        /// </summary>
        private static int FindChain(List<Conversion> chain, List<Conversion> activeConversions)
        {
            int start = 0;
            while (start + chain.Count <= activeConversions.Count)
            {
                bool equal = true;
                for (int i = 0; i < chain.Count && equal; i++)
                {
                    Conversion a = activeConversions[start + i];
                    Conversion b = chain[i];
                    equal = a.Type == b.Type && a.Param1 == b.Param1 && a.Param2 == b.Param2
                            && a.Param3 == b.Param3 && a.Param4 == b.Param4 && a.IsLastConversion == b.IsLastConversion;
                }
                if (equal)
                    return start;

                // Moves to the start of the next chain.
                while (start < activeConversions.Count && !activeConversions[start].IsLastConversion)
                    start++;
                start++;
            }
            return -1;
        }

        #endregion

        #region Text forms

        /// <summary>
        /// Reads "index,inverted" pairs joined by ';', as the project file keeps them. An empty or
        /// null text gives an empty list; a malformed pair throws FormatException.
        /// </summary>
        public static List<ConversionId> ParseConversionIDs(string text)
        {
            List<ConversionId> ids = new List<ConversionId>();
            if (string.IsNullOrEmpty(text))
                return ids;

            foreach (string pair in text.Split(ID_SEPARATOR))
            {
                ConversionId id;
                if (!TryParseConversionId(pair, out id))
                    throw new FormatException("Invalid conversion reference '" + pair + "' in '" + text + "'");
                ids.Add(id);
            }
            return ids;
        }

        private static bool TryParseConversionId(string pair, out ConversionId id)
        {
            id = null;
            string[] parts = pair.Split(FLAG_SEPARATOR);
            if (parts.Length != 2)
                return false;

            short index;
            if (!short.TryParse(parts[0].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out index))
                return false;

            string flag = parts[1].Trim();
            if (flag != "0" && flag != "1")
                return false;

            id = new ConversionId { ConversionIndex = index, IsInverted = flag == "1" };
            return true;
        }

        private static string JoinConversionIDs(List<ConversionId> ids)
        {
            StringBuilder text = new StringBuilder();
            if (ids == null)
                return "";
            for (int i = 0; i < ids.Count; i++)
            {
                if (i != 0)
                    text.Append(ID_SEPARATOR);
                text.Append(ids[i].ConversionIndex.ToString(CultureInfo.InvariantCulture));
                text.Append(ids[i].IsInverted ? ",1" : ",0");
            }
            return text.ToString();
        }

        /// <summary>
        /// The conversions text of a grid row (see the class summary).
        /// </summary>
        public static string CreateStringFromConversions(List<ConversionId> internalFilters, List<ConversionId> internalOperations,
            List<ConversionId> externalFilters, List<ConversionId> externalOperations, int mapIndex = NO_MAP)
        {
            return JoinConversionIDs(internalFilters) + LIST_SEPARATOR +
                   JoinConversionIDs(internalOperations) + LIST_SEPARATOR +
                   JoinConversionIDs(externalFilters) + LIST_SEPARATOR +
                   JoinConversionIDs(externalOperations) + LIST_SEPARATOR +
                   mapIndex.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// One of the four lists of a conversions text: the internal or external side, filters or
        /// operations. An empty text, or one with no '|' (the cell a row without conversion columns
        /// has there), gives an empty list; a malformed one throws FormatException.
        /// </summary>
        public static List<ConversionId> ConvertStringToConversion(bool isInternal, bool isFilter, string cellValue)
        {
            if (string.IsNullOrEmpty(cellValue) || cellValue.IndexOf(LIST_SEPARATOR) < 0)
                return new List<ConversionId>();

            string[] lists = SplitConversionsText(cellValue);
            int position = (isInternal ? 0 : 2) + (isFilter ? 0 : 1);
            return ParseConversionIDs(lists[position]);
        }

        /// <summary>
        /// The state map index of a conversions text; -1 when the text is empty or has no map.
        /// </summary>
        public static int ConvertStringToMapIndex(string cellValue)
        {
            if (string.IsNullOrEmpty(cellValue))
                return NO_MAP;

            string[] lists = SplitConversionsText(cellValue);
            if (lists.Length < 5)
                return NO_MAP;

            int mapIndex;
            if (!int.TryParse(lists[4].Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out mapIndex))
                throw new FormatException("Invalid map index in '" + cellValue + "'");
            return mapIndex;
        }

        private static string[] SplitConversionsText(string cellValue)
        {
            string[] lists = cellValue.Split(LIST_SEPARATOR);
            if (lists.Length != 4 && lists.Length != 5)
                throw new FormatException("A conversions text has 4 or 5 parts: '" + cellValue + "'");
            return lists;
        }

        /// <summary>
        /// Checks a conversions text as typed or imported into a grid row: ERROR_FORMAT when it
        /// cannot be read, ERROR when its map index is not one of mapStates (when given), else OK.
        /// An empty text is OK.
        /// </summary>
        public static RowValidation CheckThisConversionValue(string value, List<BACnetMAPState> mapStates)
        {
            List<ConversionId>[] lists;
            int mapIndex;
            if (!TryReadConversionsText(value, out lists, out mapIndex))
                return RowValidation.ERROR_FORMAT;

            if (mapStates != null && mapIndex != NO_MAP && mapIndex != NO_MAP_STORED && mapIndex >= mapStates.Count)
                return RowValidation.ERROR;

            return RowValidation.OK;
        }

        /// <summary>
        /// Checks the conversions text of an imported row against the imported conversions table,
        /// whose filters and operations are numbered separately: ERROR_FORMAT when the text cannot
        /// be read, ERROR when a filter or an operation it names is not in the table, else OK.
        /// </summary>
        public static RowValidation CheckConversionsTable(string value, List<Conversion> listConversions)
        {
            List<ConversionId>[] lists;
            int mapIndex;
            if (!TryReadConversionsText(value, out lists, out mapIndex))
                return RowValidation.ERROR_FORMAT;

            int filterCount = 0;
            int operationCount = 0;
            if (listConversions != null)
            {
                foreach (Conversion conversion in listConversions)
                {
                    if (conversion.Type == ConversionType.FILTER)
                        filterCount++;
                    else
                        operationCount++;
                }
            }

            for (int i = 0; i < lists.Length; i++)
            {
                int count = (i % 2 == 0) ? filterCount : operationCount;
                foreach (ConversionId id in lists[i])
                {
                    if (id.ConversionIndex >= count)
                        return RowValidation.ERROR;
                }
            }
            return RowValidation.OK;
        }

        private static bool TryReadConversionsText(string value, out List<ConversionId>[] lists, out int mapIndex)
        {
            lists = new List<ConversionId>[4];
            mapIndex = NO_MAP;
            for (int i = 0; i < lists.Length; i++)
                lists[i] = new List<ConversionId>();

            if (string.IsNullOrEmpty(value))
                return true;

            try
            {
                for (int i = 0; i < lists.Length; i++)
                    lists[i] = ConvertStringToConversion(i < 2, i % 2 == 0, value);
                mapIndex = ConvertStringToMapIndex(value);
            }
            catch (FormatException)
            {
                return false;
            }
            return mapIndex >= NO_MAP;
        }

        #endregion

        #region Grid and names

        /// <summary>
        /// The two last columns of a signals grid: the conversions text (hidden) and the button
        /// that opens frmSelectConversion.
        /// </summary>
        public static List<DataGridViewColumn> GetColumnHeaders()
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();

            DataGridViewTextBoxColumn textColumn = new DataGridViewTextBoxColumn
            {
                Name = "ConversionIDs",
                HeaderText = "Conversion IDs",
                ReadOnly = true,
                Visible = false,
                Width = 100,
                SortMode = DataGridViewColumnSortMode.Automatic
            };
            columns.Add(textColumn);

            DataGridViewTextButtonColumn buttonColumn = new DataGridViewTextButtonColumn
            {
                Name = Properties.Resources.column_conversions,
                HeaderText = Properties.Resources.column_conversions,
                ToolTipText = Properties.Resources.column_conversionTooltip,
                ReadOnly = false,
                Visible = true,
                Width = 80,
                SortMode = DataGridViewColumnSortMode.Automatic
            };
            columns.Add(buttonColumn);

            return columns;
        }

        /// <summary>
        /// What the type text of an internal object shows in frmSelectConversion (see the
        /// ConversionObject constructors).
        /// </summary>
        public static string GetTypeDescriptor(Internal_Protocol protocol)
        {
            switch (protocol)
            {
                case Internal_Protocol.BACNET:
                case Internal_Protocol.BACNETROUTER:
                case Internal_Protocol.BAC_ARRAY:
                    return "Object type";
                case Internal_Protocol.KNX:
                case Internal_Protocol.KNX_HVAC:
                    return "DPT";
                case Internal_Protocol.MBS:
                case Internal_Protocol.MBS_ARRAY:
                    return "Format";
                case Internal_Protocol.ASCII:
                case Internal_Protocol.STCLOUD:
                    return "Access";
                default:
                    return "";
            }
        }

        /// <summary>
        /// What the type text of an external object shows in frmSelectConversion (see the
        /// ConversionObject constructors).
        /// </summary>
        public static string GetTypeDescriptor(External_Protocol protocol)
        {
            switch (protocol)
            {
                case External_Protocol.BACNET:
                    return "Object type";
                case External_Protocol.KNX:
                    return "DPT";
                case External_Protocol.MBM:
                    return "Format";
                case External_Protocol.PROFINET:
                case External_Protocol.EIP:
                    return "Data type";
                case External_Protocol.LON:
                    return "Access";
                case External_Protocol.MBUS:
                    return "Type";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The conversion type named in the Type column of the Conversions sheet (the names the
        /// export writes, any case), or -1.
        /// </summary>
        public static int GetTypeByString(string typeName)
        {
            string name = typeName == null ? "" : typeName.Trim().TrimStart('\'');
            // Enum.TryParse also takes numbers, which are not type names.
            if (name.Length == 0 || char.IsDigit(name[0]) || name[0] == '-' || name[0] == '+')
                return -1;

            ConversionType type;
            if (Enum.TryParse(name, true, out type) && Enum.IsDefined(typeof(ConversionType), type))
                return (int)type;
            return -1;
        }

        #endregion
    }
}
