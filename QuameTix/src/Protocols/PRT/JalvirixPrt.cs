/*
 * Static helpers for PRT variables. They fill grid combo cells with "number: text" strings and
 * parse them back, build signal-viewer lines of the form "<8-digit hex row>=<value>;", and lay out
 * cyclic process data. CalculateOffsets first replaces every list entry with a copy whose offsets
 * are all -1. It then assigns byte and bit offsets to enabled cyclic inputs, then to enabled
 * cyclic outputs, in list order, under the chosen alignment mode. Results are written back into
 * the caller's list by ConfigID. Inputs and outputs use separate counters that both start at byte
 * 0, and each reports its own blob size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.PRT
{
    public static class JalvirixPrt
    {
        public static DataGridViewComboBoxCell AddPRTTypesToCombo(DataGridViewComboBoxCell cellCombo)
        {
            // Each item starts with a number followed by a colon, which is the part
            // GetIndexFromString reads back.
            cellCombo.Items.Add("0: Boolean");
            cellCombo.Items.Add("5: Unsigned 16 bit integer");
            cellCombo.Items.Add("18: Floating point/real number");
            cellCombo.Items.Add("65: 1 bit boolean");

            return cellCombo;
        }

        public static DataGridViewComboBoxCell AddPRTDirectionToCombo(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add(ConvertDirectionToString(PrtDirection.INPUT));
            cellCombo.Items.Add(ConvertDirectionToString(PrtDirection.OUTPUT));

            return cellCombo;
        }

        /// <summary>
        /// Any direction other than INPUT or OUTPUT gives "-". GetIndexFromString maps "-" to -1,
        /// and GetIndexFromDirectionString returns null for it.
        /// </summary>
        public static string ConvertDirectionToString(PrtDirection direction)
        {
            switch (direction)
            {
                case PrtDirection.INPUT: return "0: Input";
                case PrtDirection.OUTPUT: return "1: Output";
            }

            return "-";
        }

        /// <summary>
        /// Inverse of ConvertDirectionToString. Only an exact, case-sensitive match of its two
        /// strings gives a direction; anything else, including "-", gives null.
        /// </summary>
        internal static PrtDirection? GetIndexFromDirectionString(string value)
        {
            switch (value)
            {
                case "0: Input": return PrtDirection.INPUT;
                case "1: Output": return PrtDirection.OUTPUT;
            }
            return null;
        }

        /// <summary>
        /// Access string for a direction: inputs are read-only "R", while outputs are "RW" when
        /// cyclic and "W" otherwise. The value is returned as object but is always a string.
        /// </summary>
        internal static object GetDirectionString(PrtDirection direction, bool isCyclic)
        {
            switch (direction)
            {
                case PrtDirection.INPUT: return "R";
                case PrtDirection.OUTPUT: return isCyclic ? "RW" : "W";
            }
            return "-";
        }

        /// <summary>
        /// Creates the String for the SignalViewer.
        /// </summary>
        /// <param name="prtObject">The prtObject whose variable to create the string for.</param>
        /// <param name="rowIndex">The row index of the variable.</param>
        /// <param name="valueString">The value.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>Returns the finished signalviewer String, or empty string if error.</returns>
        public static string CreateSignalViewerLineNoPrefix(PrtObject prtObject, int rowIndex, string valueString, out string errorMessage)
        {
            // Any exception, for example from a null prtObject, is caught and reported as
            // error_invalidValue with an empty result.
            try
            {
                errorMessage = "";
                // A negative row gives an empty line with an empty errorMessage, so it is not
                // reported as an error.
                if (rowIndex < 0)
                {
                    return "";
                }

                // The row index becomes upper-case hex padded to eight digits; for example, 26
                // gives "1A", then "0000001A".
                string regId = rowIndex.ToString("X").PadLeft(8, '0');
                return GetProfinetValueLine(regId, prtObject.DataType, valueString, out errorMessage);
            }
            catch
            {
                errorMessage = External.Resources.error_invalidValue;
            }
            return "";
           
        }

        /// <summary>
        /// Validates valueString for the data type and formats it as regID=value;. For example, a
        /// boolean that parses as true gives "0000001A=1;". A failed check sets error_invalidValue
        /// and returns "". A data type with no case here returns "" with an empty errorMessage.
        /// </summary>
        public static string GetProfinetValueLine(string regID, AbDataType dataType, string valueString, out string errorMessage)
        {
            string returnString = "";
            errorMessage = "";
            switch (dataType)
            {
                case AbDataType.ABP_BOOL:
                case AbDataType.ABP_BIT1: //SignalViewer input
                    {
                        if (!JalvirixUtils.TypeUtils.CheckBoolean(valueString, out bool value))
                        {
                            errorMessage = External.Resources.error_invalidValue;
                            return "";
                        }
                        returnString = regID + "=" + Convert.ToInt32(value).ToString() + ";";
                    }
                    break;
                case AbDataType.ABP_FLOAT:
                    {
                        if (!JalvirixUtils.TypeUtils.CheckFloat32(valueString,out float value, float.MinValue, float.MaxValue)) //no limit in profinet,uses floating point types always
                        {
                            errorMessage = External.Resources.error_invalidValue;
                            return "";
                        }
                        // float.ToString() uses the current culture, so the decimal separator
                        // follows the machine's settings.
                        returnString = regID + "=" + value.ToString() + ";";
                    }
                    break;
                case AbDataType.ABP_UINT16:
                    {
                        if (!JalvirixUtils.TypeUtils.CheckUInt16(valueString,out ushort value, 0, ushort.MaxValue))
                        {
                            errorMessage = External.Resources.error_invalidValue;
                            return "";
                        }
                        returnString = regID + "=" + value.ToString() + ";";
                    }
                    break;
            }

            return returnString;
        }

        /// <summary>
        /// Reads the number before the first colon; for example, "5: Unsigned 16 bit integer" gives
        /// 5. "-", null, non-numeric text or a value outside the Int16 range gives -1, and every
        /// case except "-" is also logged.
        /// </summary>
        internal static short GetIndexFromString(string s)
        {
            try
            {
                if (s == "-") return -1;
                return Convert.ToInt16(s.Split(new Char[] { ':' })[0]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GetIndexFromString: " + ex.Message, 0);
                return -1;
            }
        }

        /// <summary>
        /// -1 is the unassigned-offset marker, shown as "-" in the grid.
        /// </summary>
        internal static string GetStringFromValue(int integerValue)
        {
            if (integerValue == -1) return "-";
            return integerValue.ToString();
        }

        /// <summary>
        /// The out blob sizes start at 0. If an exception is caught and logged, they keep whatever
        /// had been computed up to that point.
        /// </summary>
        public static void CalculateOffsets(List<PrtObject> prtObjectsList, PrtOffsetMode sortMode, bool isProfinet, out int inputBlob, out int outputBlob)
        {
            inputBlob = 0;
            outputBlob = 0;
            try
            {
                //Reset  0ffsets
                RestoreOffsets(prtObjectsList);

                // Set input offsets
                int index = -1;
                // These lists hold the copies made by RestoreOffsets, so any change made to them
                // in place also reaches prtObjectsList.
                List<PrtObject> inputs = prtObjectsList.FindAll(x => x.IsCyclic && x.Enabled && x.Direction == PrtDirection.INPUT);
               
                UpdateInputOffsets(inputs, sortMode, isProfinet, out inputBlob);

                // UpdateInputOffsets replaces some entries in inputs with new copies, so each
                // entry is put back at the list position with the same ConfigID. FindIndex takes
                // the first match, so the write-back expects ConfigIDs to be unique.
                for (int i = 0; i < inputs.Count; i++)
                {
                    index = prtObjectsList.FindIndex(x => x.ConfigID == inputs[i].ConfigID);
                    if (index != -1)
                        prtObjectsList[index] = inputs[i];
                }

                //Set output offsets
                index = -1;
                List<PrtObject> outputs = prtObjectsList.Where(x => x.IsCyclic && x.Enabled && x.Direction == PrtDirection.OUTPUT).ToList();
             
                UpdateOutputOffsets(outputs, sortMode, isProfinet, out outputBlob);

                for (int i = 0; i < outputs.Count; i++)
                {
                    index = prtObjectsList.FindIndex(x => x.ConfigID == outputs[i].ConfigID);
                    if (index != -1)
                        prtObjectsList[index] = outputs[i];
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CalculateOffsets: ", ex);
            }
           
        }

        /// <summary>
        /// Replaces each entry with a copy rather than editing it, so objects the caller still
        /// holds from before keep their old offsets.
        /// </summary>
        private static void RestoreOffsets(List<PrtObject> prtObjectsList)
        {
            //reset all offsets
            for (int i = 0; i < prtObjectsList.Count; i++)
            {
                PrtObject updated = new PrtObject(prtObjectsList[i])
                {
                    OutputByteOffset = -1,
                    OutputBitOffset = -1,
                    InputByteOffset = -1,
                    InputBitOffset = -1
                };
                prtObjectsList[i] = updated;
            }
        }

        /// <summary>
        /// Lays out variables in list order. Booleans pack eight per byte at bits 0 to 7, and
        /// isValid marks a byte that is partly filled with bits. A float or UINT16 that follows a
        /// partly filled byte, or that lands on a misaligned byte, moves to the next aligned byte.
        /// With ALIGNMENT_32, a list of bool then float puts the bool at byte 0 bit 0 and the float
        /// at byte 4, with a blob size of 4 + 4 = 8.
        /// </summary>
        private static void UpdateInputOffsets(List<PrtObject> prtObjectsList, PrtOffsetMode sortMode, bool isProfinet, out int blobSize)
        {
            int byteCounter = 0;
            int bitCounter = 0;
            int blobSizeCounter = 0;
            bool isValid = false;

            for (int i = 0; i < prtObjectsList.Count; i++)
            {
                switch (prtObjectsList[i].DataType)
                {
                    case AbDataType.ABP_BOOL:
                    case AbDataType.ABP_BIT1:

                        PrtObject updated = new PrtObject(prtObjectsList[i]);
                        if (isValid)
                        {
                            updated.InputBitOffset = bitCounter;
                        }
                        else
                        {
                            bitCounter = 0;
                            updated.InputBitOffset = bitCounter;
                        }
                        updated.InputByteOffset = byteCounter;
                        prtObjectsList[i] = updated;
                        bitCounter++;
                        // After bit 7 the byte is full, so the counter moves on and isValid is
                        // cleared. A number that follows then starts at this new byte without
                        // skipping another one.
                        if (bitCounter > 7)
                        {
                            isValid = false;
                            byteCounter++;
                            bitCounter = 0;
                        }
                        else
                        {
                            isValid = true;
                        }

                        // Adds blob space only for the first bit placed in a byte beyond the space
                        // already counted. Later bits in the same byte add 0.
                        blobSizeCounter += AddBlobForBinnary(prtObjectsList[i].InputByteOffset, sortMode, blobSizeCounter, isProfinet);
                        break;
                    // Float entries are changed in place instead of being copied; they are the
                    // same objects that sit in the caller's list.
                    case AbDataType.ABP_FLOAT:
                        {
                            if (isValid || !ValidAlignment(byteCounter, sortMode))
                                byteCounter = IncrementByteCounterWithAlignment(byteCounter, sortMode);

                            prtObjectsList[i].InputByteOffset = byteCounter;
                            prtObjectsList[i].InputBitOffset = -1;
                            byteCounter += 4;
                            isValid = false;
                            bitCounter = 0;
                            blobSizeCounter += 4;
                        }
                        break;

                    case AbDataType.ABP_UINT16:
                        {
                            if (isValid || !ValidAlignment(byteCounter, sortMode))
                                byteCounter = IncrementByteCounterWithAlignment(byteCounter, sortMode);

                            PrtObject p = new PrtObject(prtObjectsList[i])
                            {
                                InputByteOffset = byteCounter,
                                InputBitOffset = -1
                            };
                            prtObjectsList[i] = p;

                            // Under ALIGNMENT_32, a UINT16 takes a full 4-byte slot in both the
                            // layout and the blob size; otherwise it takes 2 bytes.
                            if (sortMode == PrtOffsetMode.ALIGNMENT_32)
                            {
                                blobSizeCounter += 4;
                                byteCounter += 4;
                            }
                            else
                            {
                                blobSizeCounter += 2;
                                byteCounter += 2;
                            }
                            isValid = false;
                            bitCounter = 0;
                        }
                        break;
                }
            }

            blobSize = blobSizeCounter;
        }

        /// <summary>
        /// Returns 0 when byteOffset already lies inside totalBlobSize. Otherwise it returns 4 for
        /// ALIGNMENT_32, 1 for PROFINET without alignment, and 2 in all other cases. For example,
        /// without alignment and not PROFINET, the first bit at byte 0 adds 2, and a later bit at
        /// byte 1 adds nothing because 1 &lt; 2.
        /// </summary>
        private static int AddBlobForBinnary(int byteOffset, PrtOffsetMode sortMode, int totalBlobSize, bool isProfinet)
        {
            if (byteOffset < totalBlobSize)
                return 0;

            if (sortMode == PrtOffsetMode.ALIGNMENT_32)
            {
                return 4;
            }

            if (isProfinet && sortMode == PrtOffsetMode.NOT_ALIGNMENT)
            {
                return 1; //profinet only, special case
            }
            else
            {
                return 2;
            }
        }

        /// <summary>
        /// An unrecognised mode counts as misaligned.
        /// </summary>
        private static bool ValidAlignment(int byteCounter, PrtOffsetMode alignment)
        {
            switch (alignment)
            {
                case PrtOffsetMode.NOT_ALIGNMENT:
                    return true;
                case PrtOffsetMode.ALIGNMENT_16:
                    return byteCounter % 2 == 0;
                case PrtOffsetMode.ALIGNMENT_32:
                    return byteCounter % 4 == 0;
                default:
                    return false;
            }
        }


        /// <summary>
        /// Increments a byte counter with the value added according to the specified alignment mode.
        /// </summary>
        private static int IncrementByteCounterWithAlignment(int byteCounter, PrtOffsetMode alignMode)
        {
            // Always moves forward at least one byte, then up to the next multiple of the
            // alignment; with ALIGNMENT_32, byte 4 becomes 8. A mode with no case here leaves the
            // counter unchanged.
            switch (alignMode)
            {
                case PrtOffsetMode.NOT_ALIGNMENT:
                    byteCounter++;
                    break;
                case PrtOffsetMode.ALIGNMENT_16:
                    byteCounter++;
                    while (!ValidAlignment(byteCounter, alignMode))
                    {
                        byteCounter++;
                    }
                    break;
                case PrtOffsetMode.ALIGNMENT_32:
                    byteCounter++;
                    while (!ValidAlignment(byteCounter, alignMode))
                    {
                        byteCounter++;
                    }
                    break;
            }

                return byteCounter;
        }

        /// <summary>
        /// Uses the same layout rules as UpdateInputOffsets, but writes the output offsets and
        /// resets the input offsets of each output to -1.
        /// </summary>
        private static void UpdateOutputOffsets(List<PrtObject> prtObjectsList, PrtOffsetMode sortMode, bool isProfinet, out int blobSize)
        {
            int byteCounter = 0;
            int bitCounter = 0;
            int blobSizeCounter = 0;
            bool isValid = false;

            for (int i = 0; i < prtObjectsList.Count; i++)
            {
                switch (prtObjectsList[i].DataType)
                {
                    case AbDataType.ABP_BOOL:
                    case AbDataType.ABP_BIT1:
                        PrtObject updated = new PrtObject(prtObjectsList[i]);
                        if (isValid)
                        {
                            updated.OutputBitOffset = bitCounter;
                        }
                        else
                        {
                            bitCounter = 0;
                            updated.OutputBitOffset = bitCounter;
                        }
                        updated.OutputByteOffset = byteCounter;
                        prtObjectsList[i] = updated;
                        bitCounter++;
                        if (bitCounter > 7)
                        {
                            isValid = false;
                            byteCounter++;
                            bitCounter = 0;
                        }
                        else
                        {
                            isValid = true;
                        }

                        blobSizeCounter += AddBlobForBinnary(prtObjectsList[i].OutputByteOffset, sortMode, blobSizeCounter, isProfinet);
                        break;
                    case AbDataType.ABP_FLOAT:
                        {
                            if (isValid || !ValidAlignment(byteCounter, sortMode))
                                byteCounter = IncrementByteCounterWithAlignment(byteCounter, sortMode);
                            
                            prtObjectsList[i].OutputByteOffset = byteCounter;
                            prtObjectsList[i].OutputBitOffset = -1;
                            byteCounter += 4;
                            isValid = false;
                            bitCounter = 0;
                            blobSizeCounter += 4;
                        }
                        break;

                    case AbDataType.ABP_UINT16:
                        {
                            if (isValid || !ValidAlignment(byteCounter, sortMode))
                                byteCounter = IncrementByteCounterWithAlignment(byteCounter, sortMode);

                            prtObjectsList[i].OutputByteOffset = byteCounter;
                            prtObjectsList[i].OutputBitOffset = -1;

                            if (sortMode == PrtOffsetMode.ALIGNMENT_32)
                            {
                                blobSizeCounter += 4;
                                byteCounter += 4;
                            }
                            else
                            {
                                blobSizeCounter += 2;
                                byteCounter += 2;
                            }
                            isValid = false;
                            bitCounter = 0;
                        }
                        break;
                }

                prtObjectsList[i].InputByteOffset = -1;
                prtObjectsList[i].InputBitOffset = -1;
            }

            blobSize = blobSizeCounter;
        }

        /// <summary>
        /// Returns BLOB_SIZE_500 whatever currentBlobSize is.
        /// </summary>
        internal static BlobSize GetValidBlobSizeTagValue(int currentBlobSize)
        {
            return BlobSize.BLOB_SIZE_500;
        }
    }
}
