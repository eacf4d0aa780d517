/*
 * Holds the items of a bit-pattern widget setting and moves them between three forms: an XML
 * element, one-cell edits from a grid, and a packed byte struct wrapped in an XblNode. Each
 * BinaryItem carries a display text, flags, and lists of read and write bit values. The length of
 * those lists follows NumOfBits and the I4BWidgetRWMode passed into most methods. The XML
 * constructor reads NumOfBits before parsing items, and UpdateNumOfBits, AddNewItem and
 * UpdateItemInfo work on lists sized by it. A no-signal text adds one extra grid row after the
 * items and one extra struct entry.
 */
using QuameTix.JalvirixUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.I4B.Widget
{
    class BinaryConfig
    {
        /// <summary>
        /// Ordered list: an item's position is its grid row index and also the index written as the
        /// default in the byte struct.
        /// </summary>
        public List<BinaryItem> BinaryItemList { get; set; }

        public string NoSignalText { get; set; }

        /// <summary>
        /// Expected length of each item's read and/or write bit list; GetSpecificConfigStruct
        /// writes it into the struct as a single byte.
        /// </summary>
        public int NumOfBits { get; set; }

        /// <summary>
        /// Filled in elsewhere before GetSpecificConfigStruct runs; the copy constructor carries it
        /// over.
        /// </summary>
        public int NoSignalTextIdx { get; set; } // Not serialized


        /// <summary>
        /// Starts with no items and zero bits, and NoSignalText stays null, so
        /// GetSpecificConfigStruct adds no no-signal entry until a text is set.
        /// </summary>
        internal BinaryConfig()
        {
            BinaryItemList = new List<BinaryItem>();
            NumOfBits = 0;
        }
        /// <summary>
        /// Deep copy: each item is cloned through BinaryItem's copy constructor, so editing the
        /// copy's items or bit lists leaves the source untouched.
        /// </summary>
        internal BinaryConfig(BinaryConfig baseObject)
        {
            BinaryItemList = new List<BinaryItem>();
            foreach (var item in baseObject.BinaryItemList)
            {
                BinaryItemList.Add(new BinaryItem(item));
            }
            NumOfBits = baseObject.NumOfBits;
            NoSignalText = baseObject.NoSignalText;
            NoSignalTextIdx = baseObject.NoSignalTextIdx;
        }
        /// <summary>
        /// Builds the config from an XML element; a null node yields an empty list with zero bits
        /// and a null NoSignalText.
        /// </summary>
        internal BinaryConfig(XmlNode xmlNode, I4BWidgetRWMode rwMode)
        {
            if (xmlNode != null)
            {
                // NumOfBits must be set before ParseBinaryItemListFromXML runs, because the parser
                // compares each item's bit lists against it. A missing NoSignalText attribute
                // becomes "No Signal", so a parsed config gets a no-signal entry unless that
                // attribute is present but empty.
                NumOfBits = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(xmlNode, "NumOfBits", "0"));
                NoSignalText = XmlUtils.GetAttributeWithDefault(xmlNode, "NoSignalText", "No Signal");

                XmlNode signalsXMLNode = xmlNode.SelectSingleNode("BinaryItemsList");
                BinaryItemList = ParseBinaryItemListFromXML(signalsXMLNode, rwMode);

                // DefaultItem is an index-based default that applies only when no item carries
                // IsDefault=true and the index is within range; -1 or a missing attribute leaves
                // the parsed flags as they are. Example: DefaultItem="2" with three items and none
                // flagged marks the third item.
                int defaultItem = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(xmlNode, "DefaultItem", "-1"));
                if (defaultItem != -1)
                {
                    if (!BinaryItemList.Any(x => x.IsDefaultItem))
                    {
                        if (defaultItem < BinaryItemList.Count)
                        {
                            BinaryItem item = BinaryItemList[defaultItem];
                            item.IsDefaultItem = true;
                            BinaryItemList[defaultItem] = item;
                        }
                    }
                }
            }
            else
            {
                BinaryItemList = new List<BinaryItem>();
                NumOfBits = 0;
            }
        }
        /// <summary>
        /// Turns each child node of the list into one BinaryItem. Text, ReadOnly and ReadBitValues
        /// must be present on every child, while IsDefault and WriteBitValues are optional. A null
        /// list node gives an empty list.
        /// </summary>
        private List<BinaryItem> ParseBinaryItemListFromXML(XmlNode binaryXMLNode, I4BWidgetRWMode rwMode)
        {
            if (binaryXMLNode != null)
            {
                List<BinaryItem> results = new List<BinaryItem>();

                foreach (XmlNode signalNode in binaryXMLNode)
                {
                    BinaryItem binaryItem = new BinaryItem();
                    binaryItem.Text = signalNode.Attributes["Text"].Value;
                    binaryItem.ReadOnly = Convert.ToBoolean(signalNode.Attributes["ReadOnly"].Value);
                    binaryItem.IsDefaultItem = XmlUtils.GetAttributeWithDefault(signalNode, "IsDefault", false);

                    // Bit values are stored as a semicolon-separated string with a trailing
                    // separator, and empty pieces are skipped, so "1;0;1;" yields [1, 0, 1].
                    string[] readBitValues = signalNode.Attributes["ReadBitValues"].Value.ToString().Split(';');
                    binaryItem.ReadBitValues = new List<int>();
                    foreach (string bit in readBitValues)
                    {
                        if (!string.IsNullOrEmpty(bit))
                            binaryItem.ReadBitValues.Add(Convert.ToInt32(bit));
                    }
                    // The read list is checked against NumOfBits only when the mode reads; in
                    // WRITE mode it keeps whatever was parsed.
                    if (rwMode != I4BWidgetRWMode.WRITE)
                    {
                        if (binaryItem.ReadBitValues.Count != NumOfBits)
                        {
                            for (int i = 0; i < NumOfBits; i++)
                            {
                                binaryItem.ReadBitValues.Add(0);
                            }
                        }
                    }

                    // A missing WriteBitValues attribute becomes an empty string, which splits
                    // into one empty piece and so yields an empty list.
                    string[] writeBitValues = XmlUtils.GetAttributeWithDefault(signalNode, "WriteBitValues", "").Split(';');
                    binaryItem.WriteBitValues = new List<int>();
                    foreach (string bit in writeBitValues)
                    {
                        if (!string.IsNullOrEmpty(bit))
                            binaryItem.WriteBitValues.Add(Convert.ToInt32(bit));
                    }
                    // The write list is checked only when the mode writes, meaning any mode but
                    // READ.
                    if (rwMode != I4BWidgetRWMode.READ)
                    {
                        if (binaryItem.WriteBitValues.Count != NumOfBits)
                        {
                            for (int i = 0; i < NumOfBits; i++)
                            {
                                binaryItem.WriteBitValues.Add(0);
                            }
                        }
                    }

                    results.Add(binaryItem);
                }

                return results;
            }

            return new List<BinaryItem>();
        }

        /// <summary>
        /// Writes NumOfBits, NoSignalText and the items. NoSignalTextIdx and each item's TextIndex
        /// are not written, and defaults travel in each item's IsDefault attribute rather than in a
        /// DefaultItem attribute.
        /// </summary>
        internal XmlNode ToXMLNode(XmlDocument xDoc)
        {
            // Create XML for the general configuration
            XmlElement confNode = xDoc.CreateElement("BinaryConfig");
            confNode.SetAttribute("NumOfBits", NumOfBits.ToString());
            confNode.SetAttribute("NoSignalText", NoSignalText);
            confNode.AppendChild(GetBinaryItemsXMLNode(BinaryItemList, xDoc));

            return confNode;
        }
        private XmlNode GetBinaryItemsXMLNode(List<BinaryItem> binaryItemList, XmlDocument xDoc)
        {
            XmlElement binaryItemsNode = xDoc.CreateElement("BinaryItemsList");
            foreach (BinaryItem item in binaryItemList)
            {
                XmlElement itemNode = xDoc.CreateElement("BinaryItem");
                itemNode.SetAttribute("Text", item.Text);
                itemNode.SetAttribute("ReadOnly", item.ReadOnly.ToString());
                itemNode.SetAttribute("IsDefault", item.IsDefaultItem.ToString());

                // Mirrors the parser's format by putting ";" after each value, so [1, 0, 1]
                // becomes "1;0;1;" and an empty list becomes an empty attribute.
                string readBitValues = "";
                foreach (int readValue in item.ReadBitValues)
                {
                    readBitValues += readValue.ToString() + ";";
                }
                itemNode.SetAttribute("ReadBitValues", readBitValues);

                string writeBitValues = "";
                foreach (int writeValue in item.WriteBitValues)
                {
                    writeBitValues += writeValue.ToString() + ";";
                }
                itemNode.SetAttribute("WriteBitValues", writeBitValues);

                binaryItemsNode.AppendChild(itemNode);
            }

            return binaryItemsNode;
        }

        /// <summary>
        /// Applies one grid cell edit. A row index equal to the item count is the no-signal row:
        /// only column 0 (its text) is taken there, and other columns are ignored. On item rows,
        /// column 0 is the text and the last two columns are IsDefault and ReadOnly. The columns
        /// between them are bit values laid out by GetItemColumnsCount. needRefresh is true only
        /// when an item is switched to default.
        /// </summary>
        internal void UpdateItemInfo(int itemIndex, int columnIndex, object value, out bool needRefresh, I4BWidgetRWMode rwMode)
        {
            if (itemIndex == BinaryItemList.Count)
            {
                needRefresh = false;
                if (columnIndex == 0)
                {
                    NoSignalText = (string)value;
                    return;
                }
            }
            else
            {
                BinaryItem item = BinaryItemList[itemIndex];
                needRefresh = false;

                int numOfColumns = GetItemColumnsCount(rwMode);
                if (columnIndex == 0)
                {
                    item.Text = (string)value;
                }
                else if (columnIndex == numOfColumns - 2)
                {
                    item.IsDefaultItem = (bool)value;
                    if (item.IsDefaultItem) needRefresh = true;
                }
                else if (columnIndex == numOfColumns - 1)
                {
                    item.ReadOnly = (bool)value;
                }
                else
                {
                    // Bit columns start at column 1, so column c maps to bit position c - 1. In
                    // READ_AND_WRITE the read bits come first, then the write bits. Example:
                    // NumOfBits 4 gives 11 columns, and column 6 gives position 5; that is at
                    // least 4, so it sets WriteBitValues[1].
                    int bitValueColIndex = columnIndex - 1;
                    switch (rwMode)
                    {
                        // READWRITE edits the read list, the same as READ.
                        case I4BWidgetRWMode.READ:
                        case I4BWidgetRWMode.READWRITE:
                            item.ReadBitValues[bitValueColIndex] = Convert.ToInt32(value);
                            break;
                        case I4BWidgetRWMode.WRITE:
                            item.WriteBitValues[bitValueColIndex] = Convert.ToInt32(value);
                            break;
                        case I4BWidgetRWMode.READ_AND_WRITE:
                            if (bitValueColIndex < NumOfBits)
                            {
                                item.ReadBitValues[bitValueColIndex] = Convert.ToInt32(value);
                            }
                            else
                            {
                                item.WriteBitValues[bitValueColIndex - NumOfBits] = Convert.ToInt32(value);
                            }
                            break;
                    }
                }

                BinaryItemList[itemIndex] = item;
            }
        }
        /// <summary>
        /// Counts the text, IsDefault and ReadOnly columns (3), plus one column per bit, or two per
        /// bit in READ_AND_WRITE where both read and write bits show. Example: NumOfBits 4 gives 7
        /// columns, or 11 in READ_AND_WRITE.
        /// </summary>
        private int GetItemColumnsCount(I4BWidgetRWMode rwMode)
        {
            int result = 3;
            switch (rwMode)
            {
                case I4BWidgetRWMode.READ_AND_WRITE:
                    result += NumOfBits * 2;
                    break;
                default:
                    result += NumOfBits;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Resizes every item's bit lists to a new count by comparing against the old NumOfBits,
        /// which is why the property is set only at the end. Shrinking drops values from the end,
        /// and growing appends zeros, so existing values keep their positions. In READ and
        /// READWRITE the write list is replaced by an empty one, and in WRITE the read list is.
        /// </summary>
        internal void UpdateNumOfBits(int numOfBits, I4BWidgetRWMode rwMode)
        {
            // Example: going from 4 to 2 bits turns read values [1, 0, 1, 1] into [1, 0].
            if (numOfBits < NumOfBits)
            {
                for (int idx = 0; idx < BinaryItemList.Count; idx++)
                {
                    BinaryItem item = BinaryItemList[idx];

                    switch (rwMode)
                    {
                        case I4BWidgetRWMode.READ:
                        case I4BWidgetRWMode.READWRITE:
                            while (item.ReadBitValues.Count > numOfBits)
                                item.ReadBitValues.RemoveAt(item.ReadBitValues.Count - 1);
                            item.WriteBitValues = new List<int>();
                            break;
                        case I4BWidgetRWMode.WRITE:
                            while (item.WriteBitValues.Count > numOfBits)
                                item.WriteBitValues.RemoveAt(item.WriteBitValues.Count - 1);
                            item.ReadBitValues = new List<int>();
                            break;
                        case I4BWidgetRWMode.READ_AND_WRITE:
                            while (item.ReadBitValues.Count > numOfBits)
                                item.ReadBitValues.RemoveAt(item.ReadBitValues.Count - 1);
                            while (item.WriteBitValues.Count > numOfBits)
                                item.WriteBitValues.RemoveAt(item.WriteBitValues.Count - 1);
                            break;
                    }

                    BinaryItemList[idx] = item;
                }
            }
            else if (numOfBits > NumOfBits)
            {
                for (int idx = 0; idx < BinaryItemList.Count; idx++)
                {
                    BinaryItem item = BinaryItemList[idx];

                    switch (rwMode)
                    {
                        case I4BWidgetRWMode.READ:
                        case I4BWidgetRWMode.READWRITE:
                            while (item.ReadBitValues.Count < numOfBits)
                                item.ReadBitValues.Add(0);
                            item.WriteBitValues = new List<int>();
                            break;
                        case I4BWidgetRWMode.WRITE:
                            while (item.WriteBitValues.Count < numOfBits)
                                item.WriteBitValues.Add(0);
                            item.ReadBitValues = new List<int>();
                            break;
                        case I4BWidgetRWMode.READ_AND_WRITE:
                            while (item.ReadBitValues.Count < numOfBits)
                                item.ReadBitValues.Add(0);
                            while (item.WriteBitValues.Count < numOfBits)
                                item.WriteBitValues.Add(0);
                            break;
                    }

                    BinaryItemList[idx] = item;
                }
            }
            else
            {
                // With an unchanged count, lists shorter than the count are still padded with
                // zeros, and the list the mode does not use is still emptied.
                for (int idx = 0; idx < BinaryItemList.Count; idx++)
                {
                    BinaryItem item = BinaryItemList[idx];

                    switch (rwMode)
                    {
                        case I4BWidgetRWMode.READ:
                        case I4BWidgetRWMode.READWRITE:
                            while (item.ReadBitValues.Count < numOfBits)
                                item.ReadBitValues.Add(0);
                            item.WriteBitValues = new List<int>();
                            break;
                        case I4BWidgetRWMode.WRITE:
                            while (item.WriteBitValues.Count < numOfBits)
                                item.WriteBitValues.Add(0);
                            item.ReadBitValues = new List<int>();
                            break;
                        case I4BWidgetRWMode.READ_AND_WRITE:
                            while (item.ReadBitValues.Count < numOfBits)
                                item.ReadBitValues.Add(0);
                            while (item.WriteBitValues.Count < numOfBits)
                                item.WriteBitValues.Add(0);
                            break;
                    }

                    BinaryItemList[idx] = item;
                }
            }

            NumOfBits = numOfBits;
        }

        /// <summary>
        /// Appends an item named "new_item" whose bit lists, for the lists the mode uses, hold
        /// NumOfBits zeros; any other list stays empty.
        /// </summary>
        internal void AddNewItem(I4BWidgetRWMode rwMode)
        {
            BinaryItem newItem = new BinaryItem
            {
                Text = "new_item",
                ReadOnly = false,
                IsDefaultItem = false,
                ReadBitValues = new List<int>(),
                WriteBitValues = new List<int>(),
            };

            switch (rwMode)
            {
                case I4BWidgetRWMode.READ:
                case I4BWidgetRWMode.READWRITE:
                    while (newItem.ReadBitValues.Count < NumOfBits)
                        newItem.ReadBitValues.Add(0);
                    break;
                case I4BWidgetRWMode.WRITE:
                    while (newItem.WriteBitValues.Count < NumOfBits)
                        newItem.WriteBitValues.Add(0);
                    break;
                case I4BWidgetRWMode.READ_AND_WRITE:
                    while (newItem.ReadBitValues.Count < NumOfBits)
                        newItem.ReadBitValues.Add(0);
                    while (newItem.WriteBitValues.Count < NumOfBits)
                        newItem.WriteBitValues.Add(0);
                    break;
            }

            BinaryItemList.Add(newItem);
        }

        /// <summary>
        /// Packs the config into bytes, with multi-byte values in BitConverter's machine byte
        /// order. The 7-byte header holds the default index (2), item count (2), NumOfBits (1) and
        /// no-signal text index (2). Each item then takes 4 bytes: bit byte, RW byte and text index
        /// (2). A non-empty NoSignalText adds one more 4-byte entry and is counted as an item.
        /// TextIndex and NoSignalTextIdx must be filled in before this runs.
        /// </summary>
        internal XblNode GetSpecificConfigStruct(I4BWidgetRWMode rwMode)
        {
            // Example: three items with a no-signal text give 7 + 3*4 + 4 = 23 bytes and a stored
            // item count of 4.
            int structLength = 7 + BinaryItemList.Count * 4;
            if (!string.IsNullOrEmpty(NoSignalText))
            {
                structLength += 4;
            }

            byte[] structByteArray = new byte[structLength];

            // Default
            if (BinaryItemList.Any(x => x.IsDefaultItem))
            {
                // FindIndex returns the first item flagged default, so if several are flagged only
                // the lowest index is written; with none flagged, 65535 is written.
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)BinaryItemList.FindIndex(x => x.IsDefaultItem)), 0, structByteArray, 0, 2);
            }
            else
            {
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)65535), 0, structByteArray, 0, 2);
            }

            // Number of items
            ushort numOfItems = (ushort)BinaryItemList.Count;
            if (!string.IsNullOrEmpty(NoSignalText))
            {
                numOfItems++;
            }
            System.Buffer.BlockCopy(BitConverter.GetBytes(numOfItems), 0, structByteArray, 2, 2);

            // Number of bits
            System.Buffer.BlockCopy(new byte[] { (byte)((ushort)NumOfBits) }, 0, structByteArray, 4, 1);

            // No Signal description
            System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)NoSignalTextIdx), 0, structByteArray, 5, 2);

            // Item entries start right after the 7-byte header, and writeIdx advances by 4 per
            // item.
            int writeIdx = 7;

            // For each binary item
            foreach (BinaryItem item in BinaryItemList)
            {
                // Bit byte representation
                System.Buffer.BlockCopy(GetBinaryBitfieldsXBL(item), 0, structByteArray, writeIdx, 1);
                writeIdx += 1;

                // RW flags
                System.Buffer.BlockCopy(JalvirixI4B.GetRWByte(rwMode, item.ReadOnly), 0, structByteArray, writeIdx, 1);
                writeIdx += 1;

                // Text
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)item.TextIndex), 0, structByteArray, writeIdx, 2);
                writeIdx += 2;
            }

            // No signal
            if (!string.IsNullOrEmpty(NoSignalText))
            {
                // Bit byte representation
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)255), 0, structByteArray, writeIdx, 1);
                writeIdx += 1;

                // RW flags
                System.Buffer.BlockCopy(JalvirixI4B.GetRWByte(rwMode, true), 0, structByteArray, writeIdx, 1);
                writeIdx += 1;

                // Text
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)NoSignalTextIdx), 0, structByteArray, writeIdx, 2);
            }

            return new XblNode(7u, (uint)structByteArray.Length, structByteArray, false);
        }

        /// <summary>
        /// Builds the bit byte from ReadBitValues alone, appending each value's decimal digits in
        /// list order. Example: [1, 0, 1] gives the string "101", which is passed with width 8 to
        /// TypeUtils.ConvertBinaryStringToByte.
        /// </summary>
        private byte[] GetBinaryBitfieldsXBL(BinaryItem item)
        {
            string bitString = "";
            foreach (var i in item.ReadBitValues)
            {
                bitString += i.ToString();
            }
            return new byte[] { TypeUtils.ConvertBinaryStringToByte(bitString, 8) };
        }

        internal void DeleteItems(DataGridViewSelectedRowCollection selectedRows)
        {
            List<int> rowIndexList = new List<int>();
            foreach (DataGridViewRow row in selectedRows)
            {
                rowIndexList.Add(row.Index);
            }

            // Removing from the highest index down keeps the lower indices valid. Example: with
            // rows 1 and 3 selected, removing row 1 first would shift the old row 3 to index 2.
            rowIndexList = rowIndexList.OrderByDescending(x => x).ToList();
            foreach (int rowIndex in rowIndexList)
            {
                // Indices at or past the item count, such as the no-signal row, are skipped.
                if (rowIndex < BinaryItemList.Count)
                {
                    BinaryItemList.RemoveAt(rowIndex);
                }
            }
        }
    }
}
