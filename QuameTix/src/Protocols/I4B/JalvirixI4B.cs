/*
 * Holds the static helpers for I4B devices, widgets and the objects derived from them: read/write
 * mode mapping, external ID packing and unpacking, lookup-table remaps and conversions,
 * clone-and-rename for copy/paste, value-line parsing and formatting, and the analog unit
 * catalogue. The external ID puts a widget index above three low bits that hold a bit index for
 * binary widgets. ConstructI4BExternalID and CreateSignalViewerLineNoPrefix build that ID on the
 * outgoing side, and ParseCOV takes it apart again on the incoming side. ParseCOV then finds the
 * matching enabled object by those two parts. The methods keep no state of their own and work only
 * on the lists and objects passed in, so they need no call order beyond what each caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using static QuameTix.Protocols.I4B.Internal.I4BObject;

namespace QuameTix.Protocols.I4B
{
    /// <summary>
    /// Stateless helper class; every member is static and works only on its arguments, so calls can
    /// happen in any order and share nothing.
    /// </summary>
    public static class JalvirixI4B
    {
        #region GENERAL_CODE
        /// <summary>
        /// The widget allowance is twelve per device, so 5 devices give 60 and 0 devices give 0;
        /// very large inputs overflow int without a check.
        /// </summary>
        internal static int GetWidgetsLicense(int _maxDevices)
        {
            return _maxDevices * 12;
        }

        #region OBJECTS_AND_WIDGETS
        /// <summary>
        /// Get default object's RW mode from RW mode of widget
        /// </summary>
        /// <param name="widgetRWMode"></param>
        /// <returns></returns>
        public static I4BObjectRWMode GetDefaultRWModeFromRWWidget(Widget.I4BWidgetRWMode widgetRWMode)
        {
            // Widget modes map one-to-one onto object modes, except the combined READ_AND_WRITE
            // mode and any unknown value, which both come back as NOT_DEFINED so the caller must
            // choose the object mode itself.
            switch (widgetRWMode)
            {
                case Widget.I4BWidgetRWMode.READ:
                    return I4BObjectRWMode.READ;
                case Widget.I4BWidgetRWMode.WRITE:
                    return I4BObjectRWMode.WRITE;
                case Widget.I4BWidgetRWMode.READWRITE:
                    return I4BObjectRWMode.READWRITE;
                // Unlike GetRWByte, which gives READ_AND_WRITE both read and write bits, this
                // mapping leaves READ_AND_WRITE without a default object mode.
                case Widget.I4BWidgetRWMode.READ_AND_WRITE:
                    return I4BObjectRWMode.NOT_DEFINED;
                default:
                    return I4BObjectRWMode.NOT_DEFINED;
            }
        }

        /// <summary>
        /// Constructor of the JalvirixBox External ID.
        /// </summary>
        /// <returns> The constructed JalvirixBox External ID</returns>
        public static int ConstructI4BExternalID(Internal.I4BObject relatedI4BObject, I4BWidget associatedWidget)
        {
            // The widget index goes above the three low bits, so widget 5 with bit 3 gives (5 <<
            // 3) | 3 = 43, hex 2B; ParseCOV reverses this with the 0xFFF8 mask and a shift of 3,
            // and a bit index is only recovered intact when it is between 0 and 7.
            int ExternalID = relatedI4BObject.WidgetIdx << 3;
            int extID;
            // Only binary widgets carry a bit index in the ID; for any other type the low three
            // bits stay zero, which is why ParseCOV matches non-binary objects by widget index
            // alone.
            if (associatedWidget.Type == Widget.I4BWidgetType.BINARY)
                extID = ExternalID | relatedI4BObject.BitIdx;
            else
                extID = ExternalID;
            return extID;
        }
        #endregion

        #region OBJECTS_CONVERSIONS_REMAPPINGS
        internal static RemapLut GenerateObjectRemapping(I4BWidget i4BWidget, Internal.I4BObject signal)
        {
            // Builds the lookup-table remap between the widget's step positions (x) and the raw
            // values (y) for one object; the table comes from JalvirixConversion.CreateRemapping
            // and null is returned for widget types other than enumeration and binary.
            int nb_rows;
            switch (i4BWidget.Type)
            {
                case Widget.I4BWidgetType.ENUMERATION:
                    //creation of the remapping object. The remapping defines an n:n relationship between values.
                    //"x values" are user values (for subaction)
                    //"y values" are final values (for each number).
                    //ex: for relation 111 <> off, we remap "x=off" and "y=111".
                    //ex: for 111->on, 222->off, 333->low, we remap the "x" as ["on", "off", "low"] and the "y" as [111,222,333]
                    nb_rows = i4BWidget.EnumConfig.EnumItemList.Count;

                    // x holds the item positions 0 to n-1 and y holds each item's configured value
                    // in the same order, so position k always pairs with EnumItemList[k].Value.
                    List<float> xStepList = new List<float>(); //for ex. [0, 1, 2, 3]
                    List<float> yValueList = new List<float>(); //for ex. [111, 222, 333, 0]
                    // maxX stays 0 unless the inverse default adds an extra step, in which case it
                    // becomes that extra step's x value.
                    float maxX = 0;
                    //for all possible item
                    for (int x = 0; x < nb_rows; x++)
                    {
                        xStepList.Add(x);
                    }
                    //for all enum item we fill y
                    for (int y = 0; y < nb_rows; y++)
                    {
                        yValueList.Add(i4BWidget.EnumConfig.EnumItemList[y].Value);
                    }

                    //if inverse is activated, we need to add the inverse
                    if (i4BWidget.EnumConfig.UseInverseDefault())
                    {
                        // The extra step sits one past the last item and maps to 0: for three
                        // items with values 111, 222 and 333, x becomes [0, 1, 2, 3], y becomes
                        // [111, 222, 333, 0] and maxX is 3.
                        xStepList.Add(xStepList.Count);
                        maxX = xStepList.Last();
                        yValueList.Add(0);
                    }

                    // The row count passed is the item count, not counting the added inverse step,
                    // so in the example above it is 3 while both arrays hold 4 entries.
                    return JalvirixConversion.CreateRemapping(0, nb_rows, 0, maxX, xStepList.ToArray(), yValueList.ToArray());

                case Widget.I4BWidgetType.BINARY:

                    // For a binary widget each item gives one row, and its y value is 0 or 1
                    // depending on the single bit this object stands for.
                    nb_rows = i4BWidget.BinaryConfig.BinaryItemList.Count;

                    List<float> binaryXStepList = new List<float>(); //for ex. [0, 1, 2, 3]
                    List<float> binaryYValueList = new List<float>(); //for ex. [1, 0, 1, 0]

                    // The object's BitIdx selects which entry of each item's read or write bit
                    // array is examined, so it must be a valid index into those arrays or the
                    // indexer throws.
                    int workingBit = signal.BitIdx;

                    // Each item's x is its position i. The y is 1 when the selected bit value is
                    // non-zero and 0 otherwise. For example, read bits at this index of [1, 0, 1,
                    // 0] across four items give y = [1, 0, 1, 0].
                    for (int i = 0; i < nb_rows; i++)
                    {
                        //for this object we take the extented version
                        switch (signal.RWMode)
                        {
                            //if read, we take read bit
                            case I4BObjectRWMode.READ:
                            // READ and READWRITE objects both take their y from the read bit
                            // values.
                            case I4BObjectRWMode.READWRITE:
                                // Any non-zero stored bit value counts as 1, not just the value 1
                                // itself.
                                if (i4BWidget.BinaryConfig.BinaryItemList[i].ReadBitValues[workingBit] != 0)
                                {
                                    binaryXStepList.Add(i);
                                    binaryYValueList.Add(1);
                                }
                                else
                                {
                                    binaryXStepList.Add(i);
                                    binaryYValueList.Add(0);
                                }
                                break;
                            //if write, we take write bit
                            case I4BObjectRWMode.WRITE:
                                // WRITE objects take their y from the write bit values instead. An
                                // object with any other mode, such as NOT_DEFINED, adds no row for
                                // the item, so the lists can come out shorter than the item count.
                                if (i4BWidget.BinaryConfig.BinaryItemList[i].WriteBitValues[workingBit] != 0)
                                {
                                    binaryXStepList.Add(i);
                                    binaryYValueList.Add(1);
                                }
                                else
                                {
                                    binaryXStepList.Add(i);
                                    binaryYValueList.Add(0);
                                }
                                break;

                        }


                    }

                    // Here the row count is the number of rows actually added, and the last x
                    // argument is always 0 because binary remaps have no inverse step.
                    return JalvirixConversion.CreateRemapping(0, binaryXStepList.Count, 0, 0, binaryXStepList.ToArray(), binaryYValueList.ToArray());
                // Analog and any other widget type get no remap; callers must handle the null.
                default:
                    return null;
            }
        }
        /// <summary>
        /// Wraps a remap index in a LUT_REMAP conversion. The fourth argument is built from the two
        /// flags, with 4 for useDefault and 2 for useInverseDefault. That gives 6 for both flags, 4
        /// or 2 for one, and 0 for neither.
        /// </summary>
        internal static Conversion GenerateObjectConversion(int idxConversion, int idxRemap, bool useDefault = false, bool useInverseDefault = false)
        {

            // The four branches differ only in that fourth argument; the conversion index, the
            // remap index and the trailing zeros are passed through unchanged.
            if (useDefault)
            {
                if (useInverseDefault)
                    return JalvirixConversion.CreateConversion(idxConversion, Enums.ConversionType.LUT_REMAP, idxRemap, 6, 0, 0);
                else
                    return JalvirixConversion.CreateConversion(idxConversion, Enums.ConversionType.LUT_REMAP, idxRemap, 4, 0, 0);
            }
            else
            {
                if (useInverseDefault)
                    return JalvirixConversion.CreateConversion(idxConversion, Enums.ConversionType.LUT_REMAP, idxRemap, 2, 0, 0);
                else
                    return JalvirixConversion.CreateConversion(idxConversion, Enums.ConversionType.LUT_REMAP, idxRemap, 0, 0, 0);
            }
        }
        #endregion

        /// <summary>
        /// Packs the mode into one byte, with read as value 2 and write as value 1. For example,
        /// READWRITE and not readOnly gives 3, READ gives 2, WRITE with readOnly gives 0, and an
        /// unknown mode gives 0.
        /// </summary>
        public static byte[] GetRWByte(Widget.I4BWidgetRWMode rwMode, bool readOnly)
        {
            // The characters form a binary string with the most significant bit first, so index 7
            // is the value-1 bit and index 6 is the value-2 bit.
            char[] bits = new char[8] { '0', '0', '0', '0', '0', '0', '0', '0' };

            // readOnly suppresses only the write bit; a read-capable mode still gets its read bit
            // when readOnly is true.
            if (rwMode == Widget.I4BWidgetRWMode.WRITE || rwMode == Widget.I4BWidgetRWMode.READ_AND_WRITE || rwMode == Widget.I4BWidgetRWMode.READWRITE)
            {
                if (!readOnly)
                    bits[7] = '1'; //write
            }

            // READ_AND_WRITE and READWRITE set the same bits here, so the byte cannot tell them
            // apart.
            if (rwMode == Widget.I4BWidgetRWMode.READ || rwMode == Widget.I4BWidgetRWMode.READWRITE || rwMode == Widget.I4BWidgetRWMode.READ_AND_WRITE)
            {
                bits[6] = '1'; //read

            }

            // The eight-character string is parsed as base 2 into an int between 0 and 255, and
            // BitConverter turns that int into bytes in machine byte order.
            byte[] bytes = BitConverter.GetBytes(Convert.ToInt32(new string(bits), 2));
            // Only the first byte is kept, which on a little-endian machine is the low byte
            // holding the whole 0 to 255 value.
            return new Byte[] { bytes[0] };
        }

        #region COPY_PASTE
        /// <summary>
        /// Returns a copy of the device that is ready to append to the list, but does not add it;
        /// the list itself is only read.
        /// </summary>
        internal static Internal.I4BDevice CloneDevice(Internal.I4BDevice selectedDevice, List<Internal.I4BDevice> _devices)
        {
            // The copy constructor supplies every other field, and the lines below then overwrite
            // those that must differ from the source.
            var newDevice = new Internal.I4BDevice(selectedDevice);
            // The index equals the current count, which is the position the clone takes if the
            // caller appends it at the end.
            newDevice.Index = _devices.Count;
            // The search starts from the copied name, so cloning "Pump" gives "Pump 0", or "Pump
            // 1" if that name is taken. Cloning "Pump 0" in turn gives "Pump 0 0", because the
            // suffix is added to the whole name.
            newDevice.Name = GetFirstFreeDeviceName(_devices, 0, newDevice.Name);
            // The clone and each widget inside it get fresh GUIDs so that nothing in the copy
            // shares an identity with the source.
            newDevice.UniqueId = Guid.NewGuid();
            // This walks the widgets of the new device, so the new GUIDs change the copy's widgets
            // and not the source's, as long as the copy constructor gave the copy its own widget
            // objects.
            foreach (var widget in newDevice.Widgets)
            {
                widget.UniqueId = Guid.NewGuid();
            }

            return newDevice;
        }

        /// <summary>
        /// Same steps as CloneDevice for a single widget: copy, index at the end of the list, first
        /// free name and a new GUID; it does not add the widget to the list either.
        /// </summary>
        internal static I4BWidget CloneWidget(I4BWidget selectedWidget, List<I4BWidget> _widgets)
        {
            var newWidget = new I4BWidget(selectedWidget);
            newWidget.Index = _widgets.Count;
            newWidget.Name = GetFirstFreeWidgetName(_widgets, 0, newWidget.Name);
            newWidget.UniqueId = Guid.NewGuid();
            return newWidget;
        }

        /// <summary>
        /// Tries the names "firstName 0", "firstName 1" and so on, starting at deviceIndex, and
        /// returns the first one no device in the list already uses.
        /// </summary>
        private static string GetFirstFreeDeviceName(List<Internal.I4BDevice> ecgList, int deviceIndex = 0, string firstName = "Device")
        {
            // The counter and the first candidate both start at deviceIndex; only the counter
            // moves inside the loop.
            int internalIndex = deviceIndex;
            string temporaryName = firstName + " " + deviceIndex.ToString();
            // Each try scans the whole list with an exact, case-sensitive comparison, so names
            // differing only in case count as free; the loop always ends because the list is
            // finite.
            while (ecgList.Any(x => x.Name == temporaryName))
            {
                internalIndex++;
                temporaryName = firstName + " " + internalIndex.ToString();
            }
            return temporaryName;
        }

        /// <summary>
        /// Widget version of GetFirstFreeDeviceName with the same search: counting up from
        /// widgetIndex until "firstName N" matches no widget name.
        /// </summary>
        private static string GetFirstFreeWidgetName(List<I4BWidget> widgetList, int widgetIndex = 0, string firstName = "Widget")
        {
            int internalIndex = widgetIndex;
            string temporaryName = firstName + " " + widgetIndex.ToString();
            while (widgetList.Any(x => x.Name == temporaryName))
            {
                internalIndex++;
                temporaryName = firstName + " " + internalIndex.ToString();
            }
            return temporaryName;
        }

        #endregion



        /// <summary>
        /// Parse the value from a received string
        /// </summary>
        /// <param name="line"> Received string</param>
        /// <param name="id"> Reference of the object ID</param>
        /// <param name="value"> Reference of the object value</param>
        /// <returns> If the parsing was successful </returns>
        internal static bool ParseCOV(string line, ref int id, ref double value,
            List<Internal.I4BObject> _enabledI4BObjects,
            List<I4BWidget> _widgetList)
        {
            // Every failure in this block, such as a missing separator, a bad hex or number, a
            // widget index past the list or no matching object, is caught, logged and turned into
            // a false return.
            try
            {
                // The line must hold an '=' between the ID part and the value part; anything after
                // a further '=' is ignored.
                string[] line_space_division = line.Split('=');

                // The ID part must contain ':' with hexadecimal text after it. For example,
                // "X:0000002B=1.5;..." gives the ID part "X:0000002B", whose text after ':' is
                // 0x2B = 43.
                int stringID = Int32.Parse(line_space_division[0].Split(':')[1], NumberStyles.HexNumber);
                // The mask 65528 is 0xFFF8, keeping bits 3 to 15, so 43 gives (43 & 0xFFF8) >> 3 =
                // 5; any ID bits above 15 are dropped.
                int widgetIdx = (stringID & 65528) >> 3;
                // For the example 43 & 7 = 3, so the object is widget 5, bit 3, the inverse of
                // ConstructI4BExternalID.
                int bitIdx = stringID & 7; //it's always 000 when not extended (only widget is specified)

                Internal.I4BObject obj;

                // The widget list is indexed by the decoded widget index, so it has to be ordered
                // by that index for the type check to look at the right widget.
                if (_widgetList[widgetIdx].Type == Widget.I4BWidgetType.BINARY)
                {

                    // Binary objects are told apart by widget and bit, so each bit of one widget
                    // maps to its own object.
                    obj = _enabledI4BObjects.Find(x => x.WidgetIdx == widgetIdx && x.BitIdx == bitIdx);
                }
                else
                {
                    // For other types the first enabled object with that widget index is taken and
                    // the bit part of the ID is ignored.
                    obj = _enabledI4BObjects.Find(x => x.WidgetIdx == widgetIdx); //we take the non-extended value on purpose

                }

                // When no object matches, obj is null and this line throws, which gives a false
                // return. If a later step fails instead, id has already been changed even though
                // false is returned.
                id = obj.ConfigID;

                // An "f" as the value is not a number; it is mapped to 255 instead of being
                // parsed.
                if (line_space_division[1].Split(';')[0] == "f")//the lower than minimum value.
                {
                    value = 255; //generic value, usually lead to an error
                }

                else
                {
                    // The value is the text between '=' and the first ';', parsed with invariant
                    // culture so that "1.5" always uses a dot; it is parsed as float and then
                    // widened into the double.
                    value = float.Parse(line_space_division[1].Split(';')[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                }

                // On success both ref values are set, id to the object's ConfigID and value to the
                // parsed number or 255.
                return true;
            }
            catch (Exception ex)
            {
                // The failing line and the exception message are written as two separate log
                // entries before false is returned.
                SessionLog.WriteError("Unable to parse the line: " + line, 0);
                SessionLog.WriteError("Exception details: " + ex.Message, 0);
                return false;
            }

        }

        /// <summary>
        /// Formats one outgoing "ID=value" line with an eight-digit hex ID and no prefix before it,
        /// the same shape ParseCOV reads after its ':'. An empty string means the value was
        /// rejected or the widget type is not handled.
        /// </summary>
        internal static string CreateSignalViewerLineNoPrefix(Internal.I4BObject associatedObject, I4BWidget associatedWidget, string value)
        {
            try
            {
                // The empty string stays the result unless a case below accepts the value, so a
                // failed check and an unhandled type both give "".
                string sendingString = "";
                float temporaryStoreValue = 0;
                int temporaryStoreValueInt = 0;

                // The ID comes from ConstructI4BExternalID and is written in uppercase hex, so
                // widget 5 bit 3 gives "2B".
                string IDasString = ConstructI4BExternalID(associatedObject, associatedWidget).ToString("X");
                // The ID is left-padded with zeros to eight characters, so "2B" becomes
                // "0000002B"; an ID that already has more than eight hex digits is not shortened.
                IDasString = IDasString.PadLeft(8, '0');

                // Each widget type checks the user's text against its own range and writes the
                // accepted number, not the raw text, after the '='.
                switch (associatedWidget.Type)
                {
                    // Enumeration values must pass the integer check with bounds 0 and 32; for
                    // example "7" gives "0000002B=7".
                    case Widget.I4BWidgetType.ENUMERATION:
                        // 0 to 32, no signed values
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out temporaryStoreValueInt, 0, 32))
                            sendingString = IDasString + "=" + temporaryStoreValueInt;
                        break;

                    // Binary values must pass the integer check with bounds 0 and 1, matching the
                    // 0/1 rows of the binary remap.
                    case Widget.I4BWidgetType.BINARY:
                        //0 or 1, no signed values
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckInteger(value, out temporaryStoreValueInt, 0, 1))
                            sendingString = IDasString + "=" + temporaryStoreValueInt;
                        break;

                    // Analog values go through the float16 check with the bounds -671088.6 and
                    // 670670.94, and the accepted float is written with invariant culture so it
                    // always uses a dot, which ParseCOV can read back.
                    case Widget.I4BWidgetType.ANALOG:
                        //float16
                        if (QuameTix.JalvirixUtils.TypeUtils.CheckFloat16(value, out temporaryStoreValue, -671088.6f, 670670.94f))
                            sendingString = IDasString + "=" + temporaryStoreValue.ToString(CultureInfo.InvariantCulture);
                        break;

                }


                // The returned string is either the full "ID=value" line or "", never a partial
                // line.
                return sendingString;
            }
            catch
            {
                // Any exception, including one from the ID construction or the type checks, also
                // comes out as an empty string, so callers cannot tell it from a rejected value.
                return "";
            }

        }

        /// <summary>
        /// Turns a display string into an object mode. The match is exact and case-sensitive, and
        /// "-" gives NOT_DEFINED.
        /// </summary>
        internal static I4BObjectRWMode? GetRWModeFromRWString(string value)
        {
            // Only "Read", "Write", "Read/Write" and "-" are recognised; a different spelling or a
            // leading or trailing space falls to the default case.
            switch (value)
            {
                case "Read":
                    return I4BObjectRWMode.READ;
                case "Write":
                    return I4BObjectRWMode.WRITE;
                case "Read/Write":
                    return I4BObjectRWMode.READWRITE;
                case "-":
                    return I4BObjectRWMode.NOT_DEFINED;
                // null means the string was not recognised, unlike NOT_DEFINED, so callers can
                // tell an explicit "-" from unknown text.
                default:
                    return null;
            }
        }
        #endregion

        #region DEFINE_BINARY
        /// <summary>
        /// Builds a new list of the analog units the widgets can use; each call creates fresh
        /// objects, so changes to one returned list do not affect another.
        /// </summary>
        internal static List<Widget.I4BAnalogUnits> PopulateUnitsArray()
        {
            List<Widget.I4BAnalogUnits> unitList = new List<Widget.I4BAnalogUnits>();


            // UnitIndex values are neither contiguous nor in list order, so code should look units
            // up by UnitIndex rather than by position in the returned list.
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 95, Category = "", Code = "", Description = "no-units" });
            // Entries are added grouped by category, but the final sort decides the order that is
            // returned, so the order of these lines can change freely.
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 0, Category = "Area", Code = "m²", Description = "square metre " });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 116, Category = "Area", Code = "cm²", Description = "square centimetre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 1, Category = "Area", Code = "ft²", Description = "square foot" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 115, Category = "Area", Code = "in²", Description = "square inch" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 105, Category = "Currency", Code = "", Description = "currency1" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 106, Category = "Currency", Code = "", Description = "currency2" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 107, Category = "Currency", Code = "", Description = "currency3" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 108, Category = "Currency", Code = "", Description = "currency4" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 109, Category = "Currency", Code = "", Description = "currency5" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 110, Category = "Currency", Code = "", Description = "currency6" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 111, Category = "Currency", Code = "", Description = "currency7" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 112, Category = "Currency", Code = "", Description = "currency8" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 113, Category = "Currency", Code = "", Description = "currency9" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 114, Category = "Currency", Code = "", Description = "currency10" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 2, Category = "Electrical", Code = "mA", Description = "milliampere" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 3, Category = "Electrical", Code = "A", Description = "ampere" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 167, Category = "Electrical", Code = "A/m", Description = "ampere per metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 168, Category = "Electrical", Code = "A/m²", Description = "ampere per square metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 169, Category = "Electrical", Code = "A·m²", Description = "ampere square metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 199, Category = "Electrical", Code = "dB", Description = "decibel" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 200, Category = "Electrical", Code = "", Description = "decibels-millivolt" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 201, Category = "Electrical", Code = "", Description = "decibels-volt" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 170, Category = "Electrical", Code = "F", Description = "farad" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 171, Category = "Electrical", Code = "H", Description = "henry" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 4, Category = "Electrical", Code = "Ω", Description = "ohm" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 172, Category = "Electrical", Code = "Ω·m", Description = "ohm metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 145, Category = "Electrical", Code = "mΩ", Description = "milliohm" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 122, Category = "Electrical", Code = "kΩ", Description = "kiloohm" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 123, Category = "Electrical", Code = "MΩ", Description = "megaohm" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 190, Category = "Electrical", Code = "µS", Description = "microsiemens" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 202, Category = "Electrical", Code = "mS", Description = "millisiemens" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 173, Category = "Electrical", Code = "S", Description = "siemens" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 174, Category = "Electrical", Code = "S/m", Description = "siemens per metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 175, Category = "Electrical", Code = "T", Description = "tesla" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 5, Category = "Electrical", Code = "V", Description = "volt" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 124, Category = "Electrical", Code = "mV", Description = "millivolt" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 6, Category = "Electrical", Code = "kV", Description = "kilovolt" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 7, Category = "Electrical", Code = "MV", Description = "megavolt" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 8, Category = "Electrical", Code = "V·A", Description = "volt-ampere" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 9, Category = "Electrical", Code = "kV·A", Description = "kilovolt-ampere" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 10, Category = "Electrical", Code = "MV·A", Description = "megavolt-ampere" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 11, Category = "Electrical", Code = "", Description = "volt-amperes-reactive" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 12, Category = "Electrical", Code = "kvar", Description = "kilovolt ampere (reactive)" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 13, Category = "Electrical", Code = "", Description = "megavolt-amperes-reactive" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 176, Category = "Electrical", Code = "V/K", Description = "volt per kelvin" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 177, Category = "Electrical", Code = "V/m", Description = "volt per metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 14, Category = "Electrical", Code = "", Description = "degrees-phase" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 15, Category = "Electrical", Code = "", Description = "power-factor" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 178, Category = "Electrical", Code = "Wb", Description = "weber" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 16, Category = "Energy", Code = "J", Description = "joule" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 17, Category = "Energy", Code = "kJ", Description = "kilojoule" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 125, Category = "Energy", Code = "kJ/kg", Description = "kilojoule per kilogram" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 126, Category = "Energy", Code = "MJ", Description = "megajoule" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 18, Category = "Energy", Code = "W·h", Description = "watt hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 19, Category = "Energy", Code = "kW·h", Description = "kilowatt hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 146, Category = "Energy", Code = "MW·h", Description = "megawatt hour (1000 kW.h)" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 203, Category = "Energy", Code = "", Description = "watt-hours-reactive" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 204, Category = "Energy", Code = "", Description = "kilowatt-hours-reactive" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 205, Category = "Energy", Code = "", Description = "megawatt-hours-reactive" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 20, Category = "Energy", Code = "Btu", Description = "British thermal unit (mean)" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 147, Category = "Energy", Code = "", Description = "kilo-btus" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 148, Category = "Energy", Code = "", Description = "mega-btus" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 21, Category = "Energy", Code = "thm", Description = "(US) therm (U.S.)" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 22, Category = "Energy", Code = "ton", Description = "(US) /h ton (US) per hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 23, Category = "Enthalpy", Code = "", Description = "joules-per-kilogram-dry-air" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 149, Category = "Enthalpy", Code = "", Description = "kilojoules-per-kilogram-dry-air" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 150, Category = "Enthalpy", Code = "", Description = "megajoules-per-kilogram-dry-air" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 24, Category = "Enthalpy", Code = "", Description = "btus-per-pound-dry-air" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 117, Category = "Enthalpy", Code = "BtuIT/lb", Description = "British thermal unit (international table) per pound" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 127, Category = "Entropy", Code = "", Description = "joules-per-degree-Kelvin" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 151, Category = "Entropy", Code = "", Description = "kilojoules-per-degree-Kelvin" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 152, Category = "Entropy", Code = "", Description = "megajoules-per-degree-Kelvin" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 153, Category = "Force", Code = "N", Description = "newton" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 25, Category = "Frequency", Code = "", Description = "cycles-per-hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 26, Category = "Frequency", Code = "", Description = "cycles-per-minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 27, Category = "Frequency", Code = "Hz", Description = "hertz" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 129, Category = "Frequency", Code = "kHz", Description = "kilohertz" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 130, Category = "Frequency", Code = "MHz", Description = "megahertz" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 131, Category = "Frequency", Code = "", Description = "per-hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 28, Category = "Humidity", Code = "", Description = "grams-of-water-per-kilogram-dry-air" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 29, Category = "Humidity", Code = "", Description = "percent-relative-humidity" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 194, Category = "Length", Code = "µm", Description = "micrometre (micron)" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 30, Category = "Length", Code = "mm", Description = "millimetre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 118, Category = "Length", Code = "cm", Description = "centimetre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 193, Category = "Length", Code = "km", Description = "kilometre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 31, Category = "Length", Code = "m", Description = "metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 32, Category = "Length", Code = "in", Description = "inch" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 33, Category = "Length", Code = "ft", Description = "foot" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 179, Category = "Light", Code = "cd", Description = "candela" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 180, Category = "Light", Code = "cd/m²", Description = "candela per square metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 34, Category = "Light", Code = "", Description = "watts-per-square-foot" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 35, Category = "Light", Code = "", Description = "watts-per-square-meter" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 36, Category = "Light", Code = "lm", Description = "lumen" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 37, Category = "Light", Code = "lx", Description = "lux" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 38, Category = "Light", Code = "ftc", Description = "footcandle" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 196, Category = "Mass", Code = "mg", Description = "milligram" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 195, Category = "Mass", Code = "g", Description = "gram" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 39, Category = "Mass", Code = "kg", Description = "kilogram" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 40, Category = "Mass", Code = "", Description = "pounds-mass" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 41, Category = "Mass", Code = "", Description = "tons" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 154, Category = "Mass Flow", Code = "g/s", Description = "gram per second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 155, Category = "Mass Flow", Code = "g/min", Description = "gram per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 42, Category = "Mass Flow", Code = "kg/s", Description = "kilogram per second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 43, Category = "Mass Flow", Code = "kg/min", Description = "kilogram per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 44, Category = "Mass Flow", Code = "kg/h", Description = "kilogram per hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 119, Category = "Mass Flow", Code = "", Description = "pounds-mass-per-second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 45, Category = "Mass Flow", Code = "", Description = "pounds-mass-per-minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 46, Category = "Mass Flow", Code = "", Description = "pounds-mass-per-hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 156, Category = "Mass Flow", Code = "t/h", Description = "tonne per hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 132, Category = "Power", Code = "mW", Description = "milliwatt" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 47, Category = "Power", Code = "W", Description = "watt" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 48, Category = "Power", Code = "kW", Description = "kilowatt" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 49, Category = "Power", Code = "MW", Description = "megawatt" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 50, Category = "Power", Code = "Btuth/h", Description = "British thermal unit (thermochemical) per hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 157, Category = "Power", Code = "", Description = "kilo-btus-per-hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 51, Category = "Power", Code = "", Description = "horsepower" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 52, Category = "Power", Code = "", Description = "tons-refrigeration" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 53, Category = "Pressure", Code = "Pa", Description = "pascal" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 133, Category = "Pressure", Code = "hPa", Description = "hectopascal" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 54, Category = "Pressure", Code = "kPa", Description = "kilopascal" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 134, Category = "Pressure", Code = "mbar", Description = "millibar" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 55, Category = "Pressure", Code = "bar", Description = "bar [unit of pressure]" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 56, Category = "Pressure", Code = "lbf/in²", Description = "pound-force per square inch" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 206, Category = "Pressure", Code = "", Description = "millimeters-of-water" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 57, Category = "Pressure", Code = "", Description = "centimeters-of-water" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 58, Category = "Pressure", Code = "inH2O", Description = "inch of water" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 59, Category = "Pressure", Code = "", Description = "millimeters-of-mercury" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 60, Category = "Pressure", Code = "cm", Description = "Hg centimetre of mercury" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 61, Category = "Pressure", Code = "inHg", Description = "inch of mercury" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 62, Category = "Temperature", Code = "°C", Description = "degree Celsius" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 63, Category = "Temperature", Code = "K", Description = "kelvin" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 181, Category = "Temperature", Code = "K/h", Description = "kelvin per hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 182, Category = "Temperature", Code = "K/min", Description = "kelvin per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 64, Category = "Temperature", Code = "°F", Description = "degree Fahrenheit" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 65, Category = "Temperature", Code = "", Description = "degree-days-Celsius" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 66, Category = "Temperature", Code = "", Description = "degree-days-Fahrenheit" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 120, Category = "Temperature", Code = "", Description = "delta-degrees-Fahrenheit" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 121, Category = "Temperature", Code = "", Description = "delta-degrees-Kelvin" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 67, Category = "Time", Code = "", Description = "years" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 68, Category = "Time", Code = "mo", Description = "month" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 69, Category = "Time", Code = "wk", Description = "week" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 70, Category = "Time", Code = "d", Description = "day" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 71, Category = "Time", Code = "h", Description = "hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 72, Category = "Time", Code = "min", Description = "minute [unit of time]" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 73, Category = "Time", Code = "s", Description = "second [unit of time]" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 158, Category = "Time", Code = "", Description = "hundredths-seconds" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 159, Category = "Time", Code = "ms", Description = "millisecond" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 160, Category = "Torque", Code = "N·m", Description = "newton metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 161, Category = "Velocity", Code = "mm/s", Description = "millimetre per second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 162, Category = "Velocity", Code = "mm/min", Description = "millimetre per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 74, Category = "Velocity", Code = "m/s", Description = "metre per second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 163, Category = "Velocity", Code = "m/min", Description = "metre per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 164, Category = "Velocity", Code = "m/h", Description = "metre per hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 75, Category = "Velocity", Code = "km/h", Description = "kilometre per hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 76, Category = "Velocity", Code = "ft/s", Description = "foot per second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 77, Category = "Velocity", Code = "ft/min", Description = "foot per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 78, Category = "Velocity", Code = "mile/h", Description = "mile per hour (statute mile)" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 79, Category = "Volume", Code = "ft³", Description = "cubic foot" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 80, Category = "Volume", Code = "m³", Description = "cubic metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 81, Category = "Volume", Code = "", Description = "imperial-gallons" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 197, Category = "Volume", Code = "ml", Description = "millilitre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 82, Category = "Volume", Code = "l", Description = "litre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 83, Category = "Volume", Code = "gal", Description = "(US) gallon (US)" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 142, Category = "Flow", Code = "", Description = "cubic-feet-per-second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 84, Category = "Flow", Code = "ft³/min", Description = "cubic foot per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 191, Category = "Flow", Code = "ft³/h", Description = "cubic foot per hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 85, Category = "Flow", Code = "m³/s", Description = "cubic metre per second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 165, Category = "Flow", Code = "m³/min", Description = "cubic metre per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 135, Category = "Flow", Code = "m³/h", Description = "cubic metre per hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 86, Category = "Flow", Code = "gal", Description = "(UK) /min Imperial gallon per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 198, Category = "Flow", Code = "ml/s", Description = "millilitre per second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 87, Category = "Flow", Code = "l/s", Description = "litre per second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 88, Category = "Flow", Code = "l/min", Description = "litre per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 136, Category = "Flow", Code = "", Description = "liters-per-hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 89, Category = "Flow", Code = "gal", Description = "(US) /min US gallon per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 192, Category = "Flow", Code = "", Description = "us-gallons-per-hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 90, Category = "Others", Code = "°", Description = "degree [unit of angle]" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 91, Category = "Others", Code = "°C/h", Description = "degree Celsius per hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 92, Category = "Others", Code = "°C/min", Description = "degree Celsius per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 93, Category = "Others", Code = "°F/h", Description = "degree Fahrenheit per hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 94, Category = "Others", Code = "°F/min", Description = "degree Fahrenheit per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 183, Category = "Others", Code = "J·s", Description = "joule second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 186, Category = "Others", Code = "kg/m³", Description = "kilogram per cubic metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 137, Category = "Others", Code = "", Description = "kilowatt-hours-per-square-meter" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 138, Category = "Others", Code = "", Description = "kilowatt-hours-per-square-foot" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 139, Category = "Others", Code = "", Description = "megajoules-per-square-meter" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 140, Category = "Others", Code = "", Description = "megajoules-per-square-foot" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 187, Category = "Others", Code = "N·s", Description = "newton second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 188, Category = "Others", Code = "N/m", Description = "newton per metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 96, Category = "Others", Code = "", Description = "parts-per-million" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 97, Category = "Others", Code = "", Description = "parts-per-billion" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 98, Category = "Others", Code = "%", Description = "percent" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 143, Category = "Others", Code = "", Description = "percent-obscuration-per-foot" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 144, Category = "Others", Code = "", Description = "percent-obscuration-per-meter" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 99, Category = "Others", Code = "", Description = "percent-per-second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 100, Category = "Others", Code = "", Description = "per-minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 101, Category = "Others", Code = "", Description = "per-second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 102, Category = "Others", Code = "", Description = "psi-per-degree-Fahrenheit" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 103, Category = "Others", Code = "", Description = "radians" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 184, Category = "Others", Code = "rad/s", Description = "radian per second" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 104, Category = "Others", Code = "r/min", Description = "revolutions per minute" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 185, Category = "Others", Code = "m²/N", Description = "square metre per newton" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 189, Category = "Others", Code = "W/(m·K)", Description = "watt per metre kelvin" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 141, Category = "Others", Code = "", Description = "watts-per-square-meter-degree-kelvin" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 207, Category = "Others", Code = "", Description = "per-mille" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 208, Category = "Others", Code = "", Description = "grams-per-gram" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 209, Category = "Others", Code = "kg/kg", Description = "kilogram per kilogram" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 210, Category = "Others", Code = "", Description = "grams-per-kilogram" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 211, Category = "Others", Code = "mg/g", Description = "milligram per gram" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 212, Category = "Others", Code = "mg/kg", Description = "milligram per kilogram" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 213, Category = "Others", Code = "g/ml", Description = "gram per millilitre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 214, Category = "Others", Code = "g/l", Description = "gram per litre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 215, Category = "Others", Code = "mg/l", Description = "milligram per litre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 216, Category = "Others", Code = "µg/l", Description = "microgram per litre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 217, Category = "Others", Code = "g/m³", Description = "gram per cubic metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 218, Category = "Others", Code = "mg/m³", Description = "milligram per cubic metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 219, Category = "Others", Code = "µg/m³", Description = "microgram per cubic metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 220, Category = "Others", Code = "", Description = "nanograms-per-cubic-meter" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 221, Category = "Others", Code = "g/cm³", Description = "gram per cubic centimetre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 222, Category = "Others", Code = "Bq", Description = "becquerel" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 223, Category = "Others", Code = "kBq", Description = "kilobecquerel" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 224, Category = "Others", Code = "MBq", Description = "megabecquerel" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 225, Category = "Others", Code = "Gy", Description = "gray" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 226, Category = "Others", Code = "mGy", Description = "milligray" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 227, Category = "Others", Code = "", Description = "microgray" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 228, Category = "Others", Code = "Sv", Description = "sievert" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 229, Category = "Others", Code = "mSv", Description = "millisievert" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 230, Category = "Others", Code = "", Description = "microsieverts" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 231, Category = "Others", Code = "µSv/h", Description = "microsievert per hour" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 232, Category = "Others", Code = "", Description = "decibels-a" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 233, Category = "Others", Code = "", Description = "nephelometric-turbidity-unit" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 234, Category = "Others", Code = "pH", Description = "pH (potential of Hydrogen)" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 235, Category = "Others", Code = "g/m²", Description = "gram per square metre" });
            unitList.Add(new Widget.I4BAnalogUnits() { UnitIndex = 236, Category = "Others", Code = "", Description = "minutes-per-degree" });

            // LINQ OrderBy is stable, so sorting by description and then by category gives a list
            // grouped by category with descriptions in order inside each group. Both sorts use the
            // default string comparer, which depends on the current culture. The "no-units" entry
            // has an empty category and so sorts before every other category.
            return unitList.OrderBy(x => x.Description).ToList().OrderBy(x => x.Category).ToList();

        }
        #endregion


    }

}
