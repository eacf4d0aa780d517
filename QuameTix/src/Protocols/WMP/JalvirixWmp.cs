using System.Collections.Generic;
using QuameTix.JalvirixUtils;

namespace QuameTix.Protocols.WMP {
    public static class JalvirixWmp
    {
        /// <summary>
        /// Signal indexes 0 to 9 are also packed into the low bits of the external ID, so
        /// renumbering them changes every generated register ID and every stored SignalIndex.
        /// </summary>
        public const int SIGNAL_IU_ONOFF = 0;
        public const int SIGNAL_IU_MODE = 1;
        public const int SIGNAL_IU_FANSP = 2;
        public const int SIGNAL_IU_VANEUD = 3;
        public const int SIGNAL_IU_VANELR = 4;
        public const int SIGNAL_IU_SETPTEMP = 5;
        public const int SIGNAL_IU_AMBTMP = 6;
        public const int SIGNAL_IU_ERRCODE = 7;
        public const int SIGNAL_IU_ERRSTATUS = 8;
        public const int SIGNAL_OU_ERROROU = 9;

        private const string ONOFF_STRING = "ONOFF";
        private const string MODE_STRING = "MODE";
        private const string FANSP_STRING = "FANSP";
        private const string VANEUD_STRING = "VANEUD";
        private const string VANELR_STRING = "VANELR";
        private const string SETPTEMP_STRING = "SETPTEMP";
        /// <summary>
        /// The stored text is "AMBTEMP", not the constant's "AMBTMP" spelling, so files and grids
        /// carry "AMBTEMP".
        /// </summary>
        private const string AMBTMP_STRING = "AMBTEMP";
        private const string ERRCODE_STRING = "ERRCODE";
        private const string ERRSTATUS_STRING = "ERRSTATUS";
        private const string ERROROU_STRING = "ERROROU";

        /// <summary>
        /// These strings are matched exactly in GetCommandFromString, so changing one makes
        /// previously shown command text unparseable.
        /// </summary>
        private const string WMP_READ_STRING = "CHN/GET";
        private const string WMP_READ_WRITE_STRING = "SET/CHN/GET";
        private const string WMP_WRITE_STRING = "CHN/SET";



        /// <summary>
        /// <para>This method is called to generate the default string for a function by a given index</para>
        /// </summary>
        /// <param name="indexFunction"></param>
        /// <returns>The function's string defined, if index does not match, returns empty string</returns>
        public static string GetFunctionStringFromIndex(int indexFunction)
        {
            // Returns an empty string for any index outside 0 to 9, and the grid then shows an
            // empty function cell.
            switch (indexFunction)
            {
                case SIGNAL_IU_ONOFF:
                    return ONOFF_STRING;
                case SIGNAL_IU_MODE:
                    return MODE_STRING;
                case SIGNAL_IU_FANSP:
                    return FANSP_STRING;
                case SIGNAL_IU_VANEUD:
                    return VANEUD_STRING;
                case SIGNAL_IU_VANELR:
                    return VANELR_STRING;
                case SIGNAL_IU_SETPTEMP:
                    return SETPTEMP_STRING;
                case SIGNAL_IU_AMBTMP:
                    return AMBTMP_STRING;
                case SIGNAL_IU_ERRCODE:
                    return ERRCODE_STRING;
                case SIGNAL_IU_ERRSTATUS:
                    return ERRSTATUS_STRING;
                case SIGNAL_OU_ERROROU:
                    return ERROROU_STRING;
                default:
                    return "";
            }
        }

        /// <summary>
        /// <para>This method is called to generate the WMP Line, in order to appear in the WMP
        /// file.</para>
        /// </summary>
        /// <param name="signalIndex">The object signal index</param>
        /// <param name="regID">The register Id</param>
        /// <param name="valueString">The value string</param>
        /// <param name="valueLine">The value line</param>
        /// <returns></returns>
        public static bool GetWmpValueLine(int signalIndex, string regID, string valueString, out string valueLine)
        {
            int valueInt;
            // Only writable signals produce a line; ambient temperature, error code and both error
            // statuses fall through and always return false.
            switch (signalIndex)
            {
                case SIGNAL_IU_ONOFF:
                    // The check uses the project value set, so a value valid for the unit but not
                    // enabled in the project is rejected; with no project set loaded the
                    // dictionary is empty and every value fails.
                    if (WMPDictionary.GetDictionary(ONOFF_STRING).ContainsKey(valueString))
                    {
                        valueLine = regID + "=" + valueString;
                        return true;
                    }
                    break;
                case SIGNAL_IU_MODE:
                    if (WMPDictionary.GetDictionary(MODE_STRING).ContainsKey(valueString))
                    {
                        valueLine = regID + "=" + valueString;
                        return true;
                    }
                    break;
                case SIGNAL_IU_FANSP:
                    if (WMPDictionary.GetDictionary(FANSP_STRING).ContainsKey(valueString))
                    {
                        valueLine = regID + "=" + valueString;
                        return true;
                    }
                    break;
                case SIGNAL_IU_VANEUD:
                    if (WMPDictionary.GetDictionary(VANEUD_STRING).ContainsKey(valueString))
                    {
                        valueLine = regID + "=" + valueString;
                        return true;
                    }
                    break;
                case SIGNAL_IU_VANELR:
                    if (WMPDictionary.GetDictionary(VANELR_STRING).ContainsKey(valueString))
                    {
                        valueLine = regID + "=" + valueString;
                        return true;
                    }
                    break;
                case SIGNAL_IU_SETPTEMP:
                    // Set temperature is checked only as an integer from 0 to 65535 and the
                    // original text is written unchanged.
                    if (TypeUtils.CheckInteger(valueString, out valueInt, 0, 65535))
                    {
                        valueLine = regID + "=" + valueString;
                        return true;
                    }
                    break;
            }


            // On failure the out value is an empty string, never null.
            valueLine = "";
            return false;
        }

        /// <summary>
        /// <para>This method is called to generate the default string for the command native of a wmpObject.</para>
        /// </summary>
        /// <param name="commandType"> The WMP commmand type</param>
        /// <returns>The corresponding string of the index, or empty string if no match is found</returns>
        public static string GetCommandStringFromIndex(WmpCommand commandType)
        {
            // UNKNOWN and any other enum value have no command text and yield an empty string.
            switch (commandType)
            {
                case WmpCommand.GET:
                    return WMP_READ_STRING;
                case WmpCommand.SET:
                    return WMP_WRITE_STRING;
                case WmpCommand.GET_SET:
                    return WMP_READ_WRITE_STRING;
            }
            return "";
        }

        /// <summary>
        /// <para>Gets the index of a function from its corresponding string</para>
        /// </summary>
        /// <param name="functionString">The function default string</param>
        /// <returns>The function index or -1 if function canot be found</returns>
        public static int GetFunctionFromString(string functionString)
        {
            // The lookup is case-sensitive and uses the stored names, so "AMBTEMP" maps to ambient
            // temperature but "AMBTMP" does not.
            switch (functionString)
            {
                case ONOFF_STRING:
                    return JalvirixWmp.SIGNAL_IU_ONOFF;
                case MODE_STRING:
                    return JalvirixWmp.SIGNAL_IU_MODE;
                case FANSP_STRING:
                    return JalvirixWmp.SIGNAL_IU_FANSP;
                case VANEUD_STRING:
                    return JalvirixWmp.SIGNAL_IU_VANEUD;
                case VANELR_STRING:
                    return JalvirixWmp.SIGNAL_IU_VANELR;
                case SETPTEMP_STRING:
                    return JalvirixWmp.SIGNAL_IU_SETPTEMP;
                case AMBTMP_STRING:
                    return JalvirixWmp.SIGNAL_IU_AMBTMP;
                case ERRCODE_STRING:
                    return JalvirixWmp.SIGNAL_IU_ERRCODE;
                case ERRSTATUS_STRING:
                    return JalvirixWmp.SIGNAL_IU_ERRSTATUS;
                case ERROROU_STRING:
                    return JalvirixWmp.SIGNAL_OU_ERROROU;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// <para>Gets the command based on its default string</para>
        /// </summary>
        /// <param name="commandString">The command's string</param>
        /// <returns>The <see cref="WmpCommand">WmpCommand</see> or a value from the <see cref="WmpCommand">WmpCommand</see>.
        /// enum</returns>
        public static WmpCommand? GetCommandFromString(string commandString)
        {
            // Returns null rather than UNKNOWN for text that matches none of the three commands.
            switch (commandString)
            {
                case WMP_READ_STRING:
                    return WmpCommand.GET;
                case WMP_READ_WRITE_STRING:
                    return WmpCommand.GET_SET;
                case WMP_WRITE_STRING:
                    return WmpCommand.SET;
                default:
                    return null;
            }
        }

        /// <summary>
        /// <para>This method is called to construct a WMP ViewerLine as for WMP Cfg
        /// file.</para>
        /// <param name="wmpObject">The WMP Object</param>
        /// <param name="index">The address/register index</param>
        /// <param name="valueString">The value string</param>
        /// <param name="valueLine">The generated value line</param>
        /// <param name="errorMessage">log error message if any</param>
        /// <returns></returns>
        /// </summary>
        public static bool CreateWMPSignalViewerLineNoPrefix(WmpObject wmpObject, int index, string valueString, out string valueLine, out string errorMessage)
        {
            // Any exception, including a null object, is turned into a false return with empty
            // outputs, so the caller gets no error text.
            try
            {
                errorMessage = "";
                // The write flag is always set here, so the ID carries bit 15; the index argument
                // is not used in the ID.
                int externalId = ConstructWMPExternalID(wmpObject, index, true);

                // Formatted as eight uppercase hex digits, for example device 2, signal 5 gives
                // 0x8105, written "00008105".
                string regID = externalId.ToString("X");
                regID = regID.PadLeft(8, '0');

                return GetWmpValueLine(wmpObject.SignalIndex, regID, valueString, out valueLine);
            }
            catch
            {
                valueLine = "";
                errorMessage = "";
                return false;
            }
        }

        /// <summary>
        /// <para>Constructs the ExternalId value, with the working format, from given params</para>
        /// </summary>
        /// <param name="relatedWMPObject">The related <see cref="WmpObject">WmpObject</see></param>
        /// <param name="index">The index value depending on object Device Index(AC) and Signal Index</param>
        /// <returns>The constructed value</returns>
        public static int ConstructWMPExternalID(WmpObject relatedWMPObject, int index, bool forceWrite = false)
        {
            int toReturn;
            // Layout is bit 15 as the write flag, the device index from bit 7 and the signal index
            // in the low bits.
            if (!forceWrite)
            {
                toReturn = 0;
            }
            else
            {
                // Example: forceWrite with device 3, signal 1 gives 32768 + 384 + 1 = 33153
                // (0x8181).
                toReturn = 1 << 15;
            }
            // The fields are added, not masked, so a signal index of 128 or more, or a device
            // index of 256 or more, spills into the next field.
            toReturn += (relatedWMPObject.DeviceIndex << 7);
            toReturn += (relatedWMPObject.SignalIndex);
            return toReturn;

        }

        internal static int GetDeviceIndex(List<WmpDevice> wmpEnabledDevices, int lineIdx, int deviceIndex)
        {
            // Returns -1 when no enabled device has both the line and device index.
            return wmpEnabledDevices.FindIndex(x => x.LineIndex == lineIdx && x.DeviceIndex == deviceIndex);
        }

        internal static bool ObjectIsReadable(WmpObject wmpObject)
        {
            // Plain SET objects are treated as not readable here, while GET, GET_SET, UNKNOWN
            // and any virtual object are.
            if (wmpObject.IsVirtual || wmpObject.Command == WmpCommand.UNKNOWN || wmpObject.Command == WmpCommand.GET || wmpObject.Command == WmpCommand.GET_SET)
                return true;
            return false;
        }

        internal static void UpdateConversionIdxObjects(int oldIndex, int newIndex, List<WmpObject> tempWMPObjects, List<int> changedObjects, bool isFilter)
        {

            for (int iter = 0; iter < tempWMPObjects.Count; iter++)
            {
                WmpObject tempObject = tempWMPObjects[iter];

                // An object whose ConfigID is already in the list is skipped, so one object is
                // remapped at most once per shared list across calls.
                if (!changedObjects.Contains(tempObject.ConfigID))
                {
                    if (isFilter)
                    {
                        for (int oper = 0; oper < tempObject.FilterIDs.Count; oper++)
                        {
                            if (tempObject.FilterIDs[oper].ConversionIndex == oldIndex)
                            {
                                // ConversionId is copied out, changed and stored back, which is
                                // needed if it is a value type; changing the list element in place
                                // would not compile for a struct.
                                ConversionId tempId = tempObject.FilterIDs[oper];
                                // The new index is cast to short, so values over 32767 wrap.
                                tempId.ConversionIndex = (short)newIndex;
                                tempObject.FilterIDs[oper] = tempId;
                                // The ID can be added once per matching entry, so the list may
                                // contain duplicates.
                                changedObjects.Add(tempObject.ConfigID);
                            }
                        }
                    }
                    else
                    {
                        for (int oper = 0; oper < tempObject.OperationIDs.Count; oper++)
                        {
                            if (tempObject.OperationIDs[oper].ConversionIndex == oldIndex)
                            {
                                ConversionId tempId = tempObject.OperationIDs[oper];
                                tempId.ConversionIndex = (short)newIndex;
                                tempObject.OperationIDs[oper] = tempId;
                                changedObjects.Add(tempObject.ConfigID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Node numbers are the signal index plus one; -1 for unknown indexes becomes a very large
        /// uint when cast by callers.
        /// </summary>
        internal static int GetSignalNodeNumber(int signalIndex)
        {
            switch(signalIndex)
            {
                case SIGNAL_IU_ONOFF:
                    return 1;
                case SIGNAL_IU_MODE:
                    return 2;
                case SIGNAL_IU_FANSP:
                    return 3;
                case SIGNAL_IU_VANEUD:
                    return 4;
                case SIGNAL_IU_VANELR:
                    return 5;
                case SIGNAL_IU_SETPTEMP:
                    return 6;
                case SIGNAL_IU_AMBTMP:
                    return 7;
                case SIGNAL_IU_ERRCODE:
                    return 8;
                case SIGNAL_IU_ERRSTATUS:
                    return 9;
                case SIGNAL_OU_ERROROU:
                    return 10;
                default:
                    return -1;
            }
        }
    }
}
