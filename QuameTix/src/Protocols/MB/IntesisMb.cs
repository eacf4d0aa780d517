/*
 * Static helpers for a Modbus configuration editor. Most of them translate between enum or index
 * values and the display strings shown in grid combo cells. The rest turn a typed value into a
 * range-checked "id=value;" line, pack a port and device index into a numeric external ID, map V4
 * configuration fields, and answer register-coverage and naming queries over object lists. Nothing
 * here holds mutable state. The only coupling is that the combo-populating methods add the same
 * string constants that the reverse converters match exactly, so a cell value written by one can
 * be parsed back by the other.
 */
namespace QuameTix.Protocols.MB
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using QuameTix.JalvirixUtils;
	using QuameTix.Protocols.BAC;
	using QuameTix.Protocols.MB.External;

	/// <summary>
	/// Every member is static and works only on its arguments and the constant strings below, so
	/// calls can be made in any order.
	/// </summary>
	public static class IntesisMb
	{
		/// <summary>
		/// Display texts for Modbus function codes. They are shown in cells and matched back by
		/// exact string comparison in GetIndexFromFunction, so editing any text changes what
		/// existing cell values parse to. The number before the colon is what GetIndexFromString
		/// extracts.
		/// </summary>
		private const string READ_COILS_STRING = "1: Read Coils";
		private const string READ_DISC_INPUTS_STRING = "2: Read Discrete Inputs";
		private const string READ_HOLD_REGS_STRING = "3: Read Holding Registers";
		private const string READ_INPUT_REGS_STRING = "4: Read Input Registers";
		private const string WRITE_SINGLE_COIL_STRING = "5: Write Single Coil";
		private const string WRITE_SINGLE_REG_STRING = "6: Write Single Register";
		private const string WRITE_MULT_COILS_STRING = "15: Write Multiple Coils";
		private const string WRITE_MULT_REGS_STRING = "16: Write Multiple Registers";

		/// <summary>
		/// Format texts shared by GetFormatStringFromIndex, GetIndexFromFormatString and
		/// PopulateFormatComboBox. The prefix number is the value GetIndexFromString reads back
		/// from the text.
		/// </summary>
		private const string UNSIGNED_STRING = "0: Unsigned";
		private const string SIGNED_C2_STRING = "1: Signed (C2)";
		private const string SIGNED_C1_STRING = "2: Signed (C1)";
		private const string FLOAT_STRING_FORMAT = "3: Float";
		private const string BITFIELDS_STRING = "4: BitFields";
		private const string STRING_STRING = "5: String";

		/// <summary>
		/// Byte-order texts whose prefixes 0 to 3 equal the integers that GetByteOrderFromIndex and
		/// GetIndexFromByteOrder exchange.
		/// </summary>
		private const string BIG_ENDIAN_STRING = "0: Big Endian";
		private const string LITTLE_ENDIAN_STRING = "1: Little Endian";
		private const string WORD_INV_BE_STRING = "2: Word Inv BE";
		private const string WORD_INV_LE_STRING = "3: Word Inv LE";

		/// <summary>
		/// Read/write texts for slave objects, used both to fill the combo in
		/// PopulateReadWriteComboBoxMBS and to parse it in GetMBSFromRWString.
		/// </summary>
		private const string MBS_READ_STRING = "0: Read";
		private const string MBS_TRIGGER_STRING = "1: Trigger";
		private const string MBS_READWRITE_STRING = "2: Read / Write";

		// *** CONVERTERS ***
		// Format to string
		public static string GetFormatStringFromIndex(MbmObjectType type)
		{
			// NO_FORMAT and any value without a case both give "-". Converting that back with
			// GetIndexFromFormatString yields NO_FORMAT, not the original value.
			switch (type)
			{
				case MbmObjectType.UNSIGNED:
					return UNSIGNED_STRING;
				case MbmObjectType.SIGNED_C2:
					return SIGNED_C2_STRING;
				case MbmObjectType.SIGNED_C1:
					return SIGNED_C1_STRING;
				case MbmObjectType.FLOAT:
					return FLOAT_STRING_FORMAT;
				case MbmObjectType.BITFIELDS:
					return BITFIELDS_STRING;
				case MbmObjectType.STRING:
					return STRING_STRING;
				case MbmObjectType.NO_FORMAT:
					return "-";
				default:
					return "-";
			}
		}

		/// <summary>
		/// Gets a signal's format index from its string format description .
		/// </summary>
		/// <param name="line">Format String</param>
		/// <returns></returns>
		public static MbmObjectType? GetIndexFromFormatString(string line)
		{
			// Returns null for unrecognised text, so callers can tell an unknown string apart from
			// "-", which maps to NO_FORMAT. "99: Error comm", added by PopulateFormatComboBox for
			// fixed cells, has no case here and so gives null.
			switch (line)
			{
				case UNSIGNED_STRING:
					return MbmObjectType.UNSIGNED;
				case SIGNED_C2_STRING:
					return MbmObjectType.SIGNED_C2;
				case SIGNED_C1_STRING:
					return MbmObjectType.SIGNED_C1;
				case FLOAT_STRING_FORMAT:
					return MbmObjectType.FLOAT;
				case BITFIELDS_STRING:
					return MbmObjectType.BITFIELDS;
				case STRING_STRING:
					return MbmObjectType.STRING;
				case "-":
					return MbmObjectType.NO_FORMAT;
				default:
					return null;
			}
		}

		/// <summary>
		/// Get the byte order string from byte order index
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public static string GetByteOrderFromIndex(int i)
		{
			// Both -1 and any index outside 0 to 3 give "-", and GetIndexFromByteOrder turns "-"
			// back into -1.
			switch (i)
			{
				case 0:
					return BIG_ENDIAN_STRING;
				case 1:
					return LITTLE_ENDIAN_STRING;
				case 2:
					return WORD_INV_BE_STRING;
				case 3:
					return WORD_INV_LE_STRING;
				case -1:
					return "-";
				default:
					return "-";
			}
		}

		/// <summary>
		/// Get the byte order index from its string description
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		public static int? GetIndexFromByteOrder(string line)
		{
			// Inverse of GetByteOrderFromIndex: the four known texts give 0 to 3 and "-" gives -1.
			// Any other text gives null, not -1.
			switch (line)
			{
				case BIG_ENDIAN_STRING:
					return 0;
				case LITTLE_ENDIAN_STRING:
					return 1;
				case WORD_INV_BE_STRING:
					return 2;
				case WORD_INV_LE_STRING:
					return 3;
				case "-":
					return -1;
				default:
					return null;
			}
		}

		/// <summary>
		/// Gets a signal's function string description from its index.
		/// </summary>
		/// <param name="func"></param>
		/// <returns></returns>
		public static string GetFunctionFromIndex(ModbusFunction func)
		{
			// NO_FUNCTION and unhandled values both become "-", which GetIndexFromFunction maps
			// back to NO_FUNCTION.
			switch (func)
			{
				case ModbusFunction.READ_COILS:
					return READ_COILS_STRING;
				case ModbusFunction.READ_DISC_INPUTS:
					return READ_DISC_INPUTS_STRING;
				case ModbusFunction.READ_HOLD_REGS:
					return READ_HOLD_REGS_STRING;
				case ModbusFunction.READ_INPUT_REGS:
					return READ_INPUT_REGS_STRING;
				case ModbusFunction.WRITE_SINGLE_COIL:
					return WRITE_SINGLE_COIL_STRING;
				case ModbusFunction.WRITE_SINGLE_REG:
					return WRITE_SINGLE_REG_STRING;
				case ModbusFunction.WRITE_MULT_COILS:
					return WRITE_MULT_COILS_STRING;
				case ModbusFunction.WRITE_MULT_REGS:
					return WRITE_MULT_REGS_STRING;
				case ModbusFunction.NO_FUNCTION:
					return "-";
				default:
					return "-";
			}
		}

		/// <summary>
		/// Gets a signal's function index from its string format description.
		/// </summary>
		/// <param name="function"></param>
		/// <returns></returns>
		public static ModbusFunction? GetIndexFromFunction(string function)
		{
			// Matching is exact and case-sensitive. A text that differs only in spacing from the
			// constants gives null.
			switch (function)
			{
				case READ_COILS_STRING:
					return ModbusFunction.READ_COILS;
				case READ_DISC_INPUTS_STRING:
					return ModbusFunction.READ_DISC_INPUTS;
				case READ_HOLD_REGS_STRING:
					return ModbusFunction.READ_HOLD_REGS;
				case READ_INPUT_REGS_STRING:
					return ModbusFunction.READ_INPUT_REGS;
				case WRITE_SINGLE_COIL_STRING:
					return ModbusFunction.WRITE_SINGLE_COIL;
				case WRITE_SINGLE_REG_STRING:
					return ModbusFunction.WRITE_SINGLE_REG;
				case WRITE_MULT_COILS_STRING:
					return ModbusFunction.WRITE_MULT_COILS;
				case WRITE_MULT_REGS_STRING:
					return ModbusFunction.WRITE_MULT_REGS;
				case "-":
					return ModbusFunction.NO_FUNCTION;
				default:
					return null;
			}
		}

		internal static string GetBaseFromIndex(ModbusBase baseRegister)
		{
			// Only BASE_0 and BASE_1 have text; any other value is shown as "-".
			switch (baseRegister)
			{
				case ModbusBase.BASE_0:
					return "0-based";
				case ModbusBase.BASE_1:
					return "1-based";
				default:
					return "-";
			}
		}

		internal static ModbusBase? GetIndexFromBaseDescription(string baseDescription)
		{
			// Unlike the other reverse converters, "-" does not map to an "undefined" value here:
			// it gives BASE_0. A round trip of an unknown base therefore lands on BASE_0, while
			// unrecognised text gives null.
			switch (baseDescription)
			{
				case "0-based":
					return ModbusBase.BASE_0;
				case "1-based":
					return ModbusBase.BASE_1;
				case "-":
					return ModbusBase.BASE_0;
				default:
					return null;
			}
		}

		/// <summary>
		/// Gets a LookUpId's conversion index from its string representation.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static short GetIndexFromString(string s)
		{
			// Extracts the number before the first colon of a display text, e.g. "3: Float" gives
			// "3", then 3. "-" gives -1. Any failure, such as non-numeric text, a value outside
			// the short range, or a null string throwing on Split, is logged and also returns -1.
			// The result -1 therefore cannot tell "-" apart from bad input.
			try
			{
				if (s == "-")
				{
					return -1;
				}
				else
				{
					// Text without a colon is parsed whole, so a bare "12" gives 12.
					return Convert.ToInt16(s.Split(':')[0]);
				}
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("Unable to GetIndexFromString: " + ex.Message, 0);
				return -1;
			}
		}

		public static int GetIndexFromRegister(string v)
		{
			// Converts a 1-based register number shown to the user into a 0-based index, e.g. "40"
			// gives 39. There is no try block here, so non-numeric text throws to the caller.
			if (v == "-")
            {
				return -1;
			}
			else
			{
				return Convert.ToInt32(v) - 1;
			}
		}

		// *** MBS ***
		public static bool CreateMBSSignalViewerLineNoPrefix(
			MbsObject mbsObject,
			int index,
			string valueString,
			out string valueLine,
			out string errorMessage,
			bool useAddress = false)
		{
			// Builds the identifier from either the object's address or its list index, written in
			// upper-case hex and left-padded to eight characters. Index 26 gives "1A" and then
			// "0000001A". The line text then comes from GetModbusValueLine. Any exception leaves
			// both outputs empty and returns false, without logging.
			try
			{
				string id;
				if (useAddress)
				{
					id = mbsObject.Address.ToString("X");
				}
				else
				{
					id = index.ToString("X");
				}
					
				id = id.PadLeft(8, '0');

				// The object's StringLength is passed through so the STRING format can check
				// length. lenBits keeps its default of 1.
				return GetModbusValueLine(id, mbsObject.Format, mbsObject.DataLength, mbsObject.StringLength, valueString, out valueLine, out errorMessage);
			}
			catch
			{
				valueLine = "";
				errorMessage = "";
				return false;
			}
		}


		// *** MBM ***
		public static bool CreateMBMSignalViewerLineNoPrefix(MbmObject mbmObject, int index, string valueString, int rtuNodesOffset, out string valueLine, out string errorMessage)
		{
			try
			{
				// For master objects the identifier is the external ID from
				// ConstructMBMExternalID, so virtual objects get their packed port and device
				// value instead of the plain index.
				int externalId = ConstructMBMExternalID(mbmObject, index, rtuNodesOffset);

				// A string length of -1 is passed because master objects supply none. Exceptions
				// are logged here, unlike in the slave variant, and the method returns false with
				// empty outputs.
				return GetModbusValueLine(externalId.ToString("X").PadLeft(8, '0'), mbmObject.Format, mbmObject.DataLength, -1, valueString, out valueLine, out errorMessage);
			}
			catch (Exception ex)
			{
				valueLine = "";
				errorMessage = "";
				SessionLog.WriteError(ex);
				return false;
			}
		}

		/// <summary>
		/// Calculates an MBM service's external ID based on the object's id and related device.
		/// </summary>
		/// <param name="index">The index of the MBM service.</param>
		/// <param name="relatedMBMObject"><see cref="MbmObject"/> related to the service.</param>
		/// <param name="rtuNodesOffset">The index where TCP nodes virtual IDs start.</param>
		/// <returns>a hexadecimal number </returns>
		public static int ConstructMBMExternalID(MbmObject relatedMBMObject, int index, int rtuNodesOffset)
		{
			// Non-virtual objects use their index unchanged. For virtual ones, the case with both
			// port and device unset returns the fixed value 0xF800 before any port arithmetic
			// runs.
			if(!relatedMBMObject.IsVirtual)
			{
				return index;
			}
			
			// ** virtual objects: virtual MBM loggers located on RTU-0 + external id 0xFFF
			if (relatedMBMObject.Port == -1 && relatedMBMObject.DeviceIndex == -1)
			{
				return 0xF800;
			}
			// value to get 9 MSB
			int portIndex = GetExternalIdPortIndex(relatedMBMObject.Port, rtuNodesOffset);

			// simple MBM virtual objects
			if (relatedMBMObject.Port != -1 && relatedMBMObject.DeviceIndex == -1)
			{
				// Port-only virtual object: the port bits from GetExternalIdPortIndex are added to
				// 0x8000 plus 0x7F8. With port 2 and rtuNodesOffset 5, the port becomes 12, and 12
				// << 11 is 0x6000. The result is 0x8000 + 0x7F8 + 0x6000 = 0xE7F8.
				int offset = 0x7F8; // 9 LSB after 0x8000
				return 0x8000 + offset + portIndex;
			}
			// reversed device objects
			else if (relatedMBMObject.Port != -1 && relatedMBMObject.DeviceIndex != -1)
			{
				// 6 LSB coded on non null 
				int offset = relatedMBMObject.DeviceIndex << 3;

				// Device objects put the device index three bits up instead of the 0x7F8 offset.
				// DeviceIndex 3 gives 0x18, so with the same port 2 and offset 5 the result is
				// 0x8000 + 0x6000 + 0x18 = 0xE018.
				return 0x8000 + portIndex + offset;
			}

            // Reached only when Port is -1 and DeviceIndex is not -1. The computed portIndex is
            // then discarded.
            return -1;
        }

		private static int GetExternalIdPortIndex(int port, int rtuNodesOffset)
		{
			// value to get 9 MSB
			if (port != 0)
			{
                // Port 0 is left as 0. Ports below rtuNodesOffset move up by 10, and ports at or
                // above it move down by 1 when the offset exceeds 1. With offset 3, port 1 becomes
                // 11 and port 4 becomes 3.
                if (port < rtuNodesOffset)
				{
					port += 10;
				}
                else if (rtuNodesOffset > 1)
				{
					port -= 1;
				}
			}
			// The adjusted port is shifted left 11 bits, so port value 3 becomes 0x1800. This
			// places it above the device bits that ConstructMBMExternalID adds.
			return port << 11;
		}

		internal static bool ObjectIsReadable(MbmObject mbmObject)
		{
			// Virtual objects count as readable whatever their ReadFunc; other objects only when
			// ReadFunc is one of the four read function codes.
			if (mbmObject.IsVirtual  ||
				mbmObject.ReadFunc == ModbusFunction.READ_COILS ||
				mbmObject.ReadFunc == ModbusFunction.READ_DISC_INPUTS ||
				mbmObject.ReadFunc == ModbusFunction.READ_HOLD_REGS ||
				mbmObject.ReadFunc == ModbusFunction.READ_INPUT_REGS)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		// *** V4 converters ***

		/// <summary>
		/// Parse GetVxConfig line and convert V4 bitNumber
		/// </summary>
		/// <param name="inputString"></param>
		/// <returns></returns>
		internal static int GetV4BitNumber(string inputString)
		{
			int inputValue = -1;
			// On failure int.TryParse sets inputValue to 0, so the explicit -1 return is what
			// makes an unparsable bit number come out as -1.
			if (int.TryParse(inputString, out inputValue))
			{
				return inputValue;
			}
			return -1;
		}

		/// <summary>
		/// Parse GetVxConfig line and convert V4 readWrite
		/// </summary>
		/// <param name="rwIndex"></param>
		/// <returns></returns>
		internal static int GetV4ReadWrite(int rwIndex)
		{
			// Collapses the V4 read/write index to 0 or 2. Indexes 0 and 2 give 0, while 1 and
			// every other value give 2.
			switch (rwIndex)
			{
				case 0:
					return 0;
				case 1:
					return 2;
				case 2:
					return 0;
				default: //read / write
					return 2;
			}
		}

		internal static int GetV4BACReadWrite(int rwIndex)
		{
			// Indexes 0, 1 and 2 are kept as they are; any other value becomes 2.
			switch (rwIndex)
			{
				case 0:
					return 0;
				case 1:
					return 1;
				case 2:
					return 2;
				default: //read / write
					return 2;
			}
		}

		/// <summary>
		/// Parse GetVxConfig line and convert V4 formatBits
		/// </summary>
		/// <param name="formatIndex"></param>
		/// <returns></returns>
		internal static int GetV4LenBits(int formatIndex)
		{
			// Bit width paired with GetV4Format for the same index: indexes 1 to 4 give 16 bits
			// and 5 to 7 give 32. Any other index, including 0, gives 16. For example, index 7 is
			// a 32-bit FLOAT.
			switch (formatIndex)
			{
				case 1:
					return 16;
				case 2:
					return 16;
				case 3:
					return 16;
				case 4:
					return 16;
				case 5:
					return 32;
				case 6:
					return 32; //signed is not allowed in 32 bits
				case 7:
					return 32;
				default:
					return 16;
			}
		}

		/// <summary>
		/// Parse GetVxConfig line and convert V4 format
		/// </summary>
		/// <param name="formatIndex"></param>
		/// <returns></returns>
		internal static MbmObjectType GetV4Format(int formatIndex)
		{
			// Index 0 and any index above 7 give NO_FORMAT, while GetV4LenBits still reports 16
			// bits for them.
			switch (formatIndex)
			{
				case 1:
					return MbmObjectType.UNSIGNED;
				case 2:
					return MbmObjectType.SIGNED_C1;
				case 3:
					return MbmObjectType.SIGNED_C1;
				case 4:
					return MbmObjectType.BITFIELDS;
				case 5:
					return MbmObjectType.UNSIGNED;
				case 6:
					return MbmObjectType.SIGNED_C1;
				case 7:
					return MbmObjectType.FLOAT;
				default:
					return MbmObjectType.NO_FORMAT;
			}
		}

		/// <summary>
		/// Parse GetVxConfig line and convert V4 address
		/// </summary>
		/// <param name="inputString"></param>
		/// <returns></returns>
		internal static int GetV4Address(string inputString)
		{
			int inputValue = -1;
			// Positive V4 addresses are 1-based and become 0-based, e.g. "40" gives 39. Zero and
			// negative values pass through unchanged.
			if (int.TryParse(inputString, out inputValue))
			{
				if (inputValue > 0)
				{
					return (inputValue - 1);
				}
				else
				{
					return inputValue;
				}
			}
			// Unparsable text gives address 0 here, whereas GetV4BitNumber returns -1 for the same
			// failure.
			return 0;
		}

		/// <summary>
		/// Parse GetVxConfig line and convert V4 value to datalength, parity, stopbits
		/// </summary>
		/// <param name="value"></param>
		/// <param name="dataBits"></param>
		/// <param name="stopBits"></param>
		/// <param name="parity"></param>
		/// <returns></returns>
		internal static bool GetDataTypeFromV4Value(string value, out int dataBits, out int stopBits, out int parity)
		{
			// The outputs are zeroed first so they are defined even when an unknown code returns
			// false. Codes "0" to "3" all use 8 data bits; only "3" uses 2 stop bits, and "1" and
			// "2" set parity to 2 and 1 respectively.
			dataBits = 0;
			stopBits = 0;
			parity = 0;
			switch (value)
			{
				case "0":
					dataBits = 8;
					stopBits = 1;
					parity = 0;
					return true;
				case "1":
					dataBits = 8;
					stopBits = 1;
					parity = 2;
					return true;
				case "2":
					dataBits = 8;
					stopBits = 1;
					parity = 1;
					return true;
				case "3":
					dataBits = 8;
					stopBits = 2;
					parity = 0;
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Parses the <see cref="MbmObject"/> or <see cref="MbsObject"/> current value into a Modbus config line
		/// </summary>
		/// <param name="regID">The object regID in XXXX string format.</param>
		/// <param name="format">The object format.</param>
		/// <param name="dataLength">The object datalength</param>
		/// <param name="stringLenght">The object string length (if applicable)</param>
		/// <param name="valueString">The input object current value in string format</param>
		/// <param name="valueLine">The parsed object current value in config line</param>
		/// <param name="errorMessage">The returned error description</param>
		/// <param name="lenBits">If the objecr is <see cref="MbmObject"/>, the number of bits</param>
		/// <returns>whether the operation succeeded or not</returns>
		public static bool GetModbusValueLine(
			string regID, 
			MbmObjectType format, 
			int dataLength, 
			int stringLenght, 
			string valueString, 
			out string valueLine, 
			out string errorMessage, 
			int lenBits = 1)
		{
			errorMessage = "";
			valueLine = "";
			// Each branch validates valueString against the range of its format and length through
			// TypeUtils. On success it writes "regID=value;" using the parsed value's text, so
			// input such as "+5" is written back in its normalised form. On failure it sets a
			// resource error message, clears valueLine and returns false.
			switch (format)
			{
				case MbmObjectType.UNSIGNED:
					// Data lengths other than 16, 32, 48 and 64 match no inner case. In that event
					// valueLine stays empty and the method returns true. The same applies to the
					// signed and float branches.
					switch (dataLength)
					{
						case 16:
							ushort unsigned16value;
							if (!TypeUtils.CheckUInt16(valueString, out unsigned16value, ushort.MinValue, ushort.MaxValue))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidUInt16;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + unsigned16value.ToString() + ";";
							break;
						case 32:
							uint unsigned32value;
							if (!TypeUtils.CheckUInt32(valueString, out unsigned32value, uint.MinValue, uint.MaxValue))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidUInt32;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + unsigned32value.ToString() + ";";
							break;
						case 48:
							ulong unsigned48value;
							// The 48-bit upper bound is 2^48 - 1.
							if (!TypeUtils.CheckUInt48(valueString, out unsigned48value, ulong.MinValue, 281474976710655ul))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidUInt48;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + unsigned48value.ToString() + ";";
							break;
						case 64:
							ulong unsigned64value;
							if (!TypeUtils.CheckUInt64(valueString, out unsigned64value, ulong.MinValue, ulong.MaxValue))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidUInt64;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + unsigned64value.ToString() + ";";
							break;
					}
					break;
				case MbmObjectType.SIGNED_C2:
					switch (dataLength)
					{
						case 16:
							short signed16value;
							if (!TypeUtils.CheckSignedC2_16(valueString, out signed16value, short.MinValue, short.MaxValue))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidSigC216;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + signed16value.ToString() + ";";
							break;
						case 32:
							int signed32value;
							if (!TypeUtils.CheckSignedC2_32(valueString, out signed32value, int.MinValue, int.MaxValue))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidSigC232;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + signed32value.ToString() + ";";
							break;
						case 48:
							long signed48value;
							// The 48-bit two's complement range runs from -2^47 to 2^47 - 1.
							if (!TypeUtils.CheckSignedC2_48(valueString, out signed48value, -140737488355328L, 140737488355327L))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidSigC248;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + signed48value.ToString() + ";";
							break;
						case 64:
							long signed64value;
							if (!TypeUtils.CheckSignedC2_64(valueString, out signed64value, long.MinValue, long.MaxValue))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidSigC264;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + signed64value.ToString() + ";";
							break;
					}
					break;
				case MbmObjectType.SIGNED_C1:
					switch (dataLength)
					{
						case 16:
							short signed16value;
							// The one's complement bounds leave out the most negative two's
							// complement value; for 16 bits the range is -32767 to 32767, and the
							// 32, 48 and 64-bit cases follow the same rule.
							if (!TypeUtils.CheckSignedC1_16(valueString, out signed16value, -32767L, short.MaxValue))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidSigC116;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + signed16value.ToString() + ";";
							break;
						case 32:
							int signed32value;
							if (!TypeUtils.CheckSignedC1_32(valueString, out signed32value, -2147483647L, int.MaxValue))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidSigC132;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + signed32value.ToString() + ";";
							break;
						case 48:
							long signed48value;
							if (!TypeUtils.CheckSignedC1_48(valueString, out signed48value, -140737488355327L, 140737488355327L))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidSigC148;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + signed48value.ToString() + ";";
							break;
						case 64:
							long signed64value;
							if (!TypeUtils.CheckSignedC1_64(valueString, out signed64value, long.MinValue + 1, long.MaxValue))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidSigC164;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + signed64value.ToString() + ";";
							break;
					}
					break;
				case MbmObjectType.FLOAT:
					switch (dataLength)
					{
						case 48:
							break;
						case 16:
							float float16value;
							if (!TypeUtils.CheckFloat16(valueString, out float16value, -671088.6f, 670670.94f))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidFloat16;
								valueLine = "";
								return false;
							}
							valueLine = regID + "=" + float16value + ";";
							break;

						case 32:
							float float32value;
							if (!TypeUtils.CheckFloat32(valueString, out float32value, float.MinValue, float.MaxValue))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidFloat32;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + float32value.ToString() + ";";
							break;
						case 64:
							double float64value;
							if (!TypeUtils.CheckDouble(valueString, out float64value, double.MinValue, double.MaxValue))
							{
								errorMessage = Protocols.MB.External.Resources.message_mbm_invalidFloat64;
								valueLine = "";
								return false;
							}

							valueLine = regID + "=" + float64value + ";";
							break;
					}
					break;
				case MbmObjectType.BITFIELDS:
					uint bitfield32value;
					if (!TypeUtils.CheckBitfield(valueString, lenBits, out bitfield32value))
					{
						// The error text shows the allowed range as 0 to 2^lenBits - 1. lenBits
						// defaults to 1, and no caller in this file passes another value.
						errorMessage = string.Format(Protocols.MB.External.Resources.message_mbm_invalidBitfields, "0", ((uint)(Math.Pow(2, lenBits) - 1)).ToString());
						valueLine = "";
						return false;
					}

					valueLine = regID + "=" + bitfield32value.ToString() + ";";
					break;
				case MbmObjectType.STRING:
					// The string is length-checked against stringLenght, then rewritten as hex
					// text by TypeUtils and written inside square brackets, giving "regID=[hex];".
					if (!TypeUtils.CheckStringLength(valueString, stringLenght))
					{
						errorMessage = Protocols.MB.External.Resources.message_mbm_invalidString;
						valueLine = "";
						return false;

					}

					valueString = TypeUtils.ConvertStringToHexString(valueString);

					valueLine = regID + "=[" + valueString + "];";

					break;
				case MbmObjectType.NO_FORMAT:
					uint rawValue;
					// Values without a format must parse as a plain unsigned 32-bit integer. The
					// error text comes from the project-level resources rather than the Modbus
					// resources.
					if (!uint.TryParse(valueString, out rawValue))
					{
						errorMessage = Properties.Resources.message_modbus_invalidUInt;
						valueLine = "";
						return false;
					}

					valueLine = regID + "=" + rawValue.ToString() + ";";
					break;
				default:
					// Any other format passes valueString through unchecked and appends no
					// semicolon.
					valueLine = regID + "=" + valueString;
					break;
			}
			return true;
		}

		/// <summary>
		/// Identifies the <see cref="MbmDevice"/>'s containing the provided <see cref="MbmObject"/>
		/// </summary>
		/// <param name="mbmObject">The input <see cref="MbmObject"/></param>
		/// <param name="enabledRtuNodes">The list of serial port <see cref="MbmRtuNode"/>s</param>
		/// <param name="enabledTCPNodes">The list of Modbus TCP <see cref="MbmTcpNode"/>s</param>
		/// <returns>the signal device</returns>
		internal static MbmDevice GetEnabledDeviceFromObject(MbmObject mbmObject, List<MbmRtuNode> enabledRtuNodes, List<MbmTcpNode> enabledTCPNodes)
		{
			// Objects missing either a port or a device index have no real device, so null is
			// returned.
			if (mbmObject.DeviceIndex == -1 || mbmObject.Port == -1)
			{
				return null;
			}

			// Port numbers index the enabled RTU nodes first, then continue into the TCP nodes.
			// With 2 RTU nodes, Port 1 is RTU node 1 and Port 3 is TCP node 1. An index past
			// either list makes the List indexer throw ArgumentOutOfRangeException.
			if (mbmObject.Port < enabledRtuNodes.Count)
			{
				return enabledRtuNodes[mbmObject.Port].ContainedDevices[mbmObject.DeviceIndex];
			}

			return enabledTCPNodes[mbmObject.Port - enabledRtuNodes.Count].ContainedDevices[mbmObject.DeviceIndex];
		}

		internal static int GetFirstFreeAddress(List<MbmDevice> _devices, int startingIndex = 0)
		{
			int i = startingIndex;
			bool found = false;

			// After every hit the scan restarts from the first device, so list order does not
			// matter. With slave indexes 0, 1 and 3 and a start of 0, the value goes 0, 1, 2 and
			// returns 2. An empty list returns startingIndex.
			while (!found)
			{
				found = true;
				foreach (MbmDevice device in _devices)
				{
					if (device.SlaveIndex == i)
					{
						i++;
						found = false;
						break;
					}
				}
			}

			return i;
		}

		internal static string GetFirstFreeDeviceName(string header, List<MbmDevice> _devices, int slaveNum = 0)
		{
			int i = slaveNum;
			string nodeName = header + " " + slaveNum.ToString();

			// Tries header + " " + number, starting at slaveNum and counting up until no device
			// has that exact name. With "Device 0" and "Device 1" taken, the call returns "Device
			// 2". Comparison is case-sensitive.
			while (_devices.Any(x => x.Name == nodeName))
			{
				i++;
				nodeName = header + " " + i.ToString();
			}

			return nodeName;
		}

		internal static string GetFirstFreeTCPNodeName(string header, List<MbmTcpNode> _tcpNodes, int tcpNodeNum = 0)
		{
			int i = tcpNodeNum;
			string nodeName = header + " " + tcpNodeNum.ToString();

			// Same search as GetFirstFreeDeviceName, but it compares against the TCP nodes'
			// Description rather than a name.
			while (_tcpNodes.Any(x => x.Description == nodeName))
			{
				i++;
				nodeName = header + " " + i.ToString();
			}

			return nodeName;
		}

		internal static ModbusFunction GetModbusFuncFromString(string innerText)
		{
			short parsedNumber = 0;
			// Numeric text is cast straight to the enum, and C# allows any short value even if no
			// member is defined for it. 255 is turned into -1 first. Names are matched only when
			// the text is not a number, and an unknown name gives NO_FUNCTION.
			if (short.TryParse(innerText, out parsedNumber))
			{
				if(parsedNumber == 255)
				{
					parsedNumber = -1;
				}
				return (ModbusFunction)parsedNumber;
			}
			// ReadObjectBeats as stored in Log files
			switch (innerText)
			{
				case "READ_COILS":
					return ModbusFunction.READ_COILS;
				case "READ_DISC_INPUTS":
					return ModbusFunction.READ_DISC_INPUTS;
				case "READ_HOLD_REGS":
					return ModbusFunction.READ_HOLD_REGS;
				case "READ_INPUT_REGS":
					return ModbusFunction.READ_INPUT_REGS;
				case "WRITE_SINGLE_COIL":
					return ModbusFunction.WRITE_SINGLE_COIL;
				case "WRITE_SINGLE_REG":
					return ModbusFunction.WRITE_SINGLE_REG;
				case "WRITE_MULT_COILS":
					return ModbusFunction.WRITE_MULT_COILS;
				case "WRITE_MULT_REGS":
					return ModbusFunction.WRITE_MULT_REGS;
				case "NO_FUNCTION":
					return ModbusFunction.NO_FUNCTION;
				default:
					return ModbusFunction.NO_FUNCTION;
			}
		}

		internal static System.Windows.Forms.DataGridViewComboBoxCell PopulateReadWriteComboBoxMBS(System.Windows.Forms.DataGridViewComboBoxCell cellCombo)
		{
			// Items are appended to whatever the cell already holds, so calling this twice on one
			// cell lists every entry twice. The texts are the ones GetMBSFromRWString accepts.
			cellCombo.Items.Add("-");
			cellCombo.Items.Add(MBS_READ_STRING);
			cellCombo.Items.Add(MBS_TRIGGER_STRING);
			cellCombo.Items.Add(MBS_READWRITE_STRING);

			return cellCombo;
		}

		/// <summary>
		/// Gets a signal's read-write string description from its read-write type.
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		internal static string GetRWFromIndexMBS(MbsReadWrite i)
		{
			// NOT_DEFINED and unhandled values both show as "-".
			switch (i)
			{
				case MbsReadWrite.READ:
					return MBS_READ_STRING;
				case MbsReadWrite.TRIGGER:
					return MBS_TRIGGER_STRING;
				case MbsReadWrite.READWRITE:
					return MBS_READWRITE_STRING;
				case MbsReadWrite.NOT_DEFINED:
					return "-";
				default:
					return "-";
			}
		}

		/// <summary>
		/// Gets a signal's read-write type from its format index description.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		internal static MbsReadWrite? GetMBSFromRWString(string value)
		{
			// "-" gives NOT_DEFINED and unrecognised text gives null.
			switch (value)
			{
				case MBS_READ_STRING:
					return MbsReadWrite.READ;
				case MBS_TRIGGER_STRING:
					return MbsReadWrite.TRIGGER;
				case MBS_READWRITE_STRING:
					return MbsReadWrite.READWRITE;
				case "-":
					return MbsReadWrite.NOT_DEFINED;
				default:
					return null;
			}
		}

		internal static int GetRealDeviceIndex(List<MbmDevice> _enabledDevices, int deviceIndex)
		{
			int realIndex = 0;
			// Counts the earlier devices in the enabled list that share this device's NodeIndex,
			// which gives its position within its own node. NodeIndex values [0, 0, 1, 0] with
			// deviceIndex 3 give 2. deviceIndex must be a valid position in the list.
			for (int j = 0; j < deviceIndex; j++)
			{
				if (_enabledDevices[j].NodeIndex == _enabledDevices[deviceIndex].NodeIndex)
				{
					realIndex++;
				}
			}

			return realIndex;
		}

		internal static PollRecord CreatePollRecord(int regStart, int regStop)
		{
			return new PollRecord()
			{
				RegStart = regStart,
				RegStop = regStop
			};
		}

		internal static bool RegisterContained(
			List<MbmObject> singleObjectList, 
			int register)
		{
			// An object covers DataLength / 16 consecutive registers starting at its Address: 16
			// bits cover one, 32 cover two, 48 cover three and 64 cover four. Address 100 with
			// length 48 covers 100, 101 and 102 but not 103. Any other length, such as 1, covers
			// only its Address.
			foreach (MbmObject item in singleObjectList)
			{
				if (item.Address == register)
				{
					return true;
				}
				else if (register == item.Address + 1)
				{
					if (item.DataLength == 32 || item.DataLength == 48 || item.DataLength == 64)
					{
						return true;
					}
				}
				else if (register == item.Address + 2)
				{
					if (item.DataLength == 48 || item.DataLength == 64)
					{
						return true;
					}
				}
				else if (register == item.Address + 3)
				{
					if (item.DataLength == 64)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets a string length from its string representation.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		internal static int GetStringLengthFromString(string s)
		{
			try
			{
				// "-" gives -1. Text that does not parse as an int is logged under the
				// GetIndexFromString label and also returns -1, so -1 does not tell the two cases
				// apart.
				if (s == "-")
				{
					return -1;
				}

				int stringLenght;
				if (int.TryParse(s, out stringLenght))
				{
					return stringLenght;
				}
				else
				{
					SessionLog.WriteError("Unable to GetIndexFromString: " + s, 0);
					return -1;
				}
			}
			catch (Exception ex)
			{
				SessionLog.WriteError("Unable to GetIndexFromString: " + ex.Message, 0);
				return -1;
			}
		}

		internal static bool IsLastRegister(
			List<MbmObject> singleObjectList, 
			int lastRegister)
		{
			foreach (MbmObject item in singleObjectList)
			{
				// Matches when lastRegister is the final register some object occupies; Address 10
				// with length 32 ends at 11. Objects whose length is not 16, 32, 48 or 64 never
				// match.
				switch (item.DataLength)
				{
					case 16:
						if (item.Address == lastRegister)
						{
							return true;
						}
						break;
					case 32:
						if (item.Address + 1 == lastRegister)
						{
							return true;
						}
						break;
					case 48:
						if (item.Address + 2 == lastRegister)
						{
							return true;
						}
						break;
					case 64:
						if (item.Address + 3 == lastRegister)
						{
							return true;
						}
						break;
				}
			}

			return false;
		}

		internal static bool IsFirstRegister(List<MbmObject> singleObjectList, int register)
		{
			// Only start addresses count here, whatever each object's length.
			foreach (MbmObject item in singleObjectList)
			{
				if (item.Address == register)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Cross-looks along the object list to replace any wrong conversion index
		/// </summary>
		/// <param name="oldIndex"></param>
		/// <param name="newIndex"></param>
		/// <param name="tempMBMObjects"></param>
		/// <param name="changedObjects"></param>
		/// <param name="isFilter"></param>
		internal static void UpdateConversionIdxObjects(int oldIndex, int newIndex, List<MbmObject> tempMBMObjects, List<int> changedObjects, bool isFilter)
		{
			// Every conversion entry of a not-yet-listed object whose index equals oldIndex is
			// rewritten. The object's ConfigID is then added to changedObjects, so later calls
			// sharing that list skip it. Remapping 1 to 2 and then 2 to 3 with one shared list
			// leaves objects changed by the first call at 2 rather than moving them on to 3.
			for (int i = 0; i < tempMBMObjects.Count; i++)
			{
				// objects considered, not to update twice (due too operations+filters)
				if (!changedObjects.Contains(tempMBMObjects[i].ConfigID))
				{
					// if it's a filter we check the onpollreceive
					if (isFilter)
					{
						// The skip check sits outside this loop, so all matching filter entries of
						// one object change in a single pass. Its ConfigID is added once per
						// matching entry and can therefore appear more than once.
						for (int j = 0; j < tempMBMObjects[i].FilterIDs.Count; j++)
						{
							if (tempMBMObjects[i].FilterIDs[j].ConversionIndex == oldIndex)
							{
								// The entry is read into a local, changed and assigned back to the
								// same slot, so the list holds the new index whether ConversionId
								// is a struct or a class.
								ConversionId t = tempMBMObjects[i].FilterIDs[j];
								t.ConversionIndex = (short)newIndex;
								tempMBMObjects[i].FilterIDs[j] = t;
								changedObjects.Add(tempMBMObjects[i].ConfigID);
							}
						}
					}
					// otherwise the onMbsBeats
					else
					{
						for (int j = 0; j < tempMBMObjects[i].OperationIDs.Count; j++)
						{
							if (tempMBMObjects[i].OperationIDs[j].ConversionIndex == oldIndex)
							{
								ConversionId t = tempMBMObjects[i].OperationIDs[j];
								t.ConversionIndex = (short)newIndex;
								tempMBMObjects[i].OperationIDs[j] = t;
								changedObjects.Add(tempMBMObjects[i].ConfigID);
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Cross-looks along the object list to replace any wrong conversion index
		/// </summary>
		/// <param name="oldIndex"></param>
		/// <param name="newIndex"></param>
		/// <param name="tempMBSObjects"></param>
		/// <param name="changedObjects"></param>
		/// <param name="isFilter"></param>
		internal static void UpdateConversionIdxObjects(int oldIndex, int newIndex, List<MbsObject> tempMBSObjects, List<int> changedObjects, bool isFilter)
		{
			// Same remapping as the master overload, applied to slave objects. It follows the same
			// rule of skipping any ConfigID already present in changedObjects.
			for (int i = 0; i < tempMBSObjects.Count; i++)
			{
				// objects considered, not to update twice (due too operations+filters)
				if (!changedObjects.Contains(tempMBSObjects[i].ConfigID))
				{
					// if it's a filter we check the onpollreceive
					if (isFilter)
					{
						for (int j = 0; j < tempMBSObjects[i].FilterIDs.Count; j++)
						{
							if (tempMBSObjects[i].FilterIDs[j].ConversionIndex == oldIndex)
							{
								// The entry is written back to its slot after the change so the
								// list keeps the updated conversion index.
								ConversionId t = tempMBSObjects[i].FilterIDs[j];
								t.ConversionIndex = (short)newIndex;
								tempMBSObjects[i].FilterIDs[j] = t;
								changedObjects.Add(tempMBSObjects[i].ConfigID);
							}
						}
					}
					// otherwise the onMbsBeats
					else
					{
						for (int j = 0; j < tempMBSObjects[i].OperationIDs.Count; j++)
						{
							if (tempMBSObjects[i].OperationIDs[j].ConversionIndex == oldIndex)
							{
								ConversionId t = tempMBSObjects[i].OperationIDs[j];
								t.ConversionIndex = (short)newIndex;
								tempMBSObjects[i].OperationIDs[j] = t;
								changedObjects.Add(tempMBSObjects[i].ConfigID);
							}
						}
					}
				}
			}
		}

		internal static MbmObjectType GetFormatFromIndex(short index)
		{
			// As in GetModbusFuncFromString, 255 is turned into -1 before the cast, and any other
			// value is cast without checking that a member exists.
			if (index == 255)
			{
				index = -1;
			}
			return (MbmObjectType)index;
		}

		internal static int GetLenBitsFromBACClient(BacnetType typeIndex)
		{
			return 16;
		}

		internal static int GetFormatFromBACClient(BacnetType typeIndex)
		{
			return 0;
		}

		internal static int GetRWFromBACClient(BacnetType typeIndex)
		{
			//if LPV, CLC, TPC, then input cell is read only
			if (JalvirixBACnet.TypeIsInput(typeIndex))
			{
				// Input types give 0 and every other BACnet type gives 2, the same two values
				// GetV4ReadWrite produces.
				return 0;
			}
			return 2;
		}

		internal static string GetBitLength(int numOfBits)
		{
			// -1 is shown as "-" and any other count as its decimal text.
			if (numOfBits == -1)
			{
				return "-";
			}
			else
			{
				return numOfBits.ToString();
			}
		}

		internal static string GetLenBitStringFromIndex(int lenBits)
		{
			if (lenBits == -1)
			{
				return "-";
			}
			else
			{
				return lenBits.ToString();
			}
		}

		internal static System.Windows.Forms.DataGridViewComboBoxCell PopulateDataLengthComboBox(System.Windows.Forms.DataGridViewComboBoxCell cellCombo, bool isInternal, bool isFixed = false)
		{
			// Internal cells offer only "-", "16" and "32", and isFixed has no effect for them.
			if (isInternal)
			{
				cellCombo.Items.Add("-");
				cellCombo.Items.Add("16");
				cellCombo.Items.Add("32");
			}
			else
			{
				// External cells list "1" and the four register widths from 16 to 64 bits, the
				// same widths that GetModbusValueLine and RegisterContained handle.
				cellCombo.Items.Add("1");
				cellCombo.Items.Add("16");
				cellCombo.Items.Add("32");
				cellCombo.Items.Add("48");
				cellCombo.Items.Add("64");

				// For fixed external cells "-" is added last, after the numeric lengths.
				if (isFixed)
				{
					cellCombo.Items.Add("-");
				}
			}

			return cellCombo;
		}

		internal static System.Windows.Forms.DataGridViewComboBoxCell PopulateFormatComboBox(System.Windows.Forms.DataGridViewComboBoxCell cellCombo, bool isInternal, bool isFixed = false, bool stringFormatAvailable = false)
		{
			cellCombo.Items.Add("-");
			cellCombo.Items.Add(UNSIGNED_STRING);
			cellCombo.Items.Add(SIGNED_C2_STRING);
			cellCombo.Items.Add(SIGNED_C1_STRING);
			cellCombo.Items.Add(FLOAT_STRING_FORMAT);
			cellCombo.Items.Add(BITFIELDS_STRING);

			// String is offered only when both flags are set; the non-short-circuit & still gives
			// the same result for two bools.
			if(isInternal & stringFormatAvailable)
			{
				cellCombo.Items.Add(STRING_STRING);
			}
			
			// This entry has no matching case in GetIndexFromFormatString, which returns null for
			// it, while GetIndexFromString reads it as 99.
			if (isFixed)
			{
				cellCombo.Items.Add("99: Error comm");
			}

			return cellCombo;
		}

		/// <summary>
		/// Fetch the end of a '-RTU-{PORT}' or '-Node-{PORT}' string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="itemSeparator"></param>
		/// <returns></returns>
		internal static string ExtractPortFromCellName(string value, string itemSeparator, out bool isRtu)
		{
			string result = "";
			isRtu = true;

			// "-" gives an empty port and leaves isRtu true. isRtu also stays true when the prefix
			// is neither RTU nor TCP.
			if (value == "-")
			{
				return result;
			}

			// With separator "-", "RTU-2-5" splits into {"RTU", "2", "5"}, giving "2" and isRtu
			// true. A value starting with RTU or TCP must contain the separator at least once, or
			// tmp[1] throws.
			string[] tmp = value.Split(new string[] { itemSeparator }, StringSplitOptions.None);

			switch (tmp[0])
			{
				case "RTU":
					isRtu = true;
					result = tmp[1];
					break;
				case "TCP":
					isRtu = false;
					result = tmp[1];
					break;
				default:
					break;
			}

			return result;
		}

		/// <summary>
		/// Fetch the end of a '-RTU-*-{DEVICE}' or '-Node-*-{DEVICE}' string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="itemSeparator"></param>
		/// <returns></returns>
		internal static string ExtractDeviceFromCellName(string value, string itemSeparator)
		{
			if (value == "-")
			{
				return "";
			}

			string[] tmp = value.Split(new string[] { itemSeparator }, StringSplitOptions.None);

			// "TCP-1-4" gives "4"; a value with fewer than three pieces gives an empty string.
			if (tmp.Length < 3)
			{
				return "";
			}

			return tmp[2];
		}

		internal static int GetPortIndexFromExternalId(int portIndex, int rtuNodesCount, out bool isRtu)
		{
			// Port 0 stays RTU port 0. Values above 10 are RTU ports with 10 removed, so 12 gives
			// 2. Values 1 to 10 are TCP and move past the RTU nodes: with 3 RTU nodes, 2 gives 2 -
			// 1 + 3 = 4.
			if (portIndex == 0)
			{
                isRtu = true;
				return portIndex;
			}

			if (portIndex > 10)
			{
				isRtu = true;
				return (portIndex - 10);
			}

            isRtu = false;
            return portIndex - 1 + rtuNodesCount;
		}

		internal static bool ObjectIsBinary(MbmObject mbmObject)
		{
			// Either side being a coil or discrete-input function is enough, so an object with a
			// register read but a coil write still counts as binary.
			if (mbmObject.ReadFunc == ModbusFunction.READ_COILS ||
				mbmObject.ReadFunc == ModbusFunction.READ_DISC_INPUTS ||
				mbmObject.WriteFunc == ModbusFunction.WRITE_SINGLE_COIL ||
				mbmObject.WriteFunc == ModbusFunction.WRITE_MULT_COILS
				)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		internal static bool ObjectIsBitField(MbmObject mbmObject)
		{
			if (mbmObject.Format == MbmObjectType.BITFIELDS)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

	}
}
