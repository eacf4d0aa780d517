/*
 * Holds the items of an enumeration widget setting, each a text with an integer value and flags.
 * Moves them between an XML element, one-cell edits from a grid, and a packed byte struct wrapped
 * in an XblNode. The XML constructor parses the items and then applies an index-based default, and
 * CopyFrom makes a deep copy. GetSpecificConfigStruct needs each item's TextIndex and
 * NoSignalTextIdx set beforehand. A non-empty NoSignalText adds one extra grid row after the items
 * and one extra struct entry, and UseInverseDefault reports that same condition.
 */
using QuameTix.JalvirixUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.I4B.Widget
{
    class EnumerationConfig
    {
        public List<EnumItem> EnumItemList { get; set; }

        public string NoSignalText { get; set; }

        public int NoSignalTextIdx { get; set; }


        /// <summary>
        /// With NoSignalText null, the struct has no no-signal entry until a text is set.
        /// </summary>
        internal EnumerationConfig()
        {
            EnumItemList = new List<EnumItem>();
            NoSignalText = null;
        }
        internal EnumerationConfig(EnumerationConfig baseObject)
        {
            // NoSignalTextIdx is copied along with the items and the no-signal text.
            CopyFrom(baseObject);
        }
        /// <summary>
        /// Reads the NumericItemsList child. A missing NoSignalText attribute becomes "No Signal";
        /// a null node leaves an empty list and a null NoSignalText. The DefaultItem index applies
        /// only when no item has IsDefault=true and the index is in range.
        /// </summary>
        internal EnumerationConfig(XmlNode xmlNode)
        {
            if (xmlNode != null)
            {
                NoSignalText = XmlUtils.GetAttributeWithDefault(xmlNode, "NoSignalText", "No Signal");

                XmlNode signalsXMLNode = xmlNode.SelectSingleNode("NumericItemsList");
                EnumItemList = ParseNumericItemListFromXML(signalsXMLNode);

                int defaultItem = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(xmlNode, "DefaultItem", "-1"));
                if (defaultItem != -1)
                {
                    if (!EnumItemList.Any(x => x.IsDefaultItem))
                    {
                        if (defaultItem < EnumItemList.Count)
                        {
                            EnumItem item = EnumItemList[defaultItem];
                            item.IsDefaultItem = true;
                            EnumItemList[defaultItem] = item;
                        }
                    }
                }
            }
            else
            {
                EnumItemList = new List<EnumItem>();
            }
        }

        /// <summary>
        /// Replaces the item list with copies made by EnumItem's copy constructor, so later edits
        /// to either config do not affect the other.
        /// </summary>
        public void CopyFrom(EnumerationConfig baseObject)
        {
            EnumItemList = new List<EnumItem>();
            foreach (var item in baseObject.EnumItemList)
            {
                EnumItemList.Add(new EnumItem(item));
            }
            NoSignalText = baseObject.NoSignalText;
            NoSignalTextIdx = baseObject.NoSignalTextIdx;
        }

        /// <summary>
        /// Parses every child node whatever its element name. Value, Text and ReadOnly are required
        /// on each, and IsDefault is optional.
        /// </summary>
        private List<EnumItem> ParseNumericItemListFromXML(XmlNode numericXMLNode)
        {
            if (numericXMLNode != null)
            {
                List<EnumItem> results = new List<EnumItem>();

                foreach (XmlNode signalNode in numericXMLNode)
                {
                    EnumItem binaryItem = new EnumItem();
                    binaryItem.Value = Convert.ToInt32(signalNode.Attributes["Value"].Value);
                    binaryItem.Text = signalNode.Attributes["Text"].Value;
                    binaryItem.ReadOnly = Convert.ToBoolean(signalNode.Attributes["ReadOnly"].Value);
                    binaryItem.IsDefaultItem = XmlUtils.GetAttributeWithDefault(signalNode, "IsDefault", false);
                    results.Add(binaryItem);
                }

                return results;
            }

            return new List<EnumItem>();
        }

        /// <summary>
        /// Writes a NumericConfig element whose items are named BinaryItem; the parser takes
        /// children by position, not name, so they read back. TextIndex and NoSignalTextIdx are not
        /// written.
        /// </summary>
        internal XmlNode ToXMLNode(XmlDocument xDoc)
        {
            // Create XML for the general configuration
            XmlElement confNode = xDoc.CreateElement("NumericConfig");
            confNode.SetAttribute("NoSignalText", NoSignalText);
            confNode.AppendChild(GetNumericItemsXMLNode(EnumItemList, xDoc));

            return confNode;
        }
        private XmlNode GetNumericItemsXMLNode(List<EnumItem> numericItemList, XmlDocument xDoc)
        {
            XmlElement binaryItemsNode = xDoc.CreateElement("NumericItemsList");
            foreach (EnumItem item in numericItemList)
            {
                XmlElement itemNode = xDoc.CreateElement("BinaryItem");
                itemNode.SetAttribute("Text", item.Text);
                itemNode.SetAttribute("Value", item.Value.ToString());
                itemNode.SetAttribute("ReadOnly", item.ReadOnly.ToString());
                itemNode.SetAttribute("IsDefault", item.IsDefaultItem.ToString());

                binaryItemsNode.AppendChild(itemNode);
            }
            return binaryItemsNode;
        }

        /// <summary>
        /// Uses fixed columns: 0 text, 1 value, 2 IsDefault, 3 ReadOnly; any other column changes
        /// nothing. A row index equal to the item count is the no-signal row, where only column 0
        /// sets NoSignalText. needRefresh is true only when an item is switched to default.
        /// </summary>
        internal void UpdateItemInfo(int itemIndex, int columnIndex, object value, out bool needRefresh)
        {
            if (itemIndex == EnumItemList.Count)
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
                EnumItem item = EnumItemList[itemIndex];
                needRefresh = false;

                switch (columnIndex)
                {
                    case 0:
                        item.Text = (string)value;
                        break;
                    case 1:
                        item.Value = Convert.ToInt32(value);
                        break;
                    case 2:
                        item.IsDefaultItem = (bool)value;
                        if (item.IsDefaultItem) needRefresh = true;
                        break;
                    case 3:
                        item.ReadOnly = (bool)value;
                        break;
                }

                EnumItemList[itemIndex] = item;
            }
        }

        internal void AddNewItem()
        {
            EnumItemList.Add(new EnumItem { Text = "new_item", Value = 1, IsDefaultItem = false, ReadOnly = false });
        }

        /// <summary>
        /// Deletes from the highest selected row down, so earlier removals do not shift rows still
        /// to be removed; the no-signal row, at the item count, is skipped.
        /// </summary>
        internal void DeleteItems(DataGridViewSelectedRowCollection selectedRows)
        {
            List<int> rowIndexList = new List<int>();
            foreach (var row in selectedRows)
            {
                rowIndexList.Add(((DataGridViewRow)row).Index);
            }

            rowIndexList = rowIndexList.OrderByDescending(x => x).ToList();
            foreach (int rowIndex in rowIndexList)
            {
                if (rowIndex < EnumItemList.Count)
                {
                    EnumItemList.RemoveAt(rowIndex);
                }
            }
        }

        /// <summary>
        /// Packs a 6-byte header (default index or 65535, item count, two zero bytes), then 3 bytes
        /// per item: an RW byte and a 2-byte text index. The item Value is not part of the struct.
        /// Example: two items with a no-signal text give 6 + 2*3 + 3 = 15 bytes and a stored count
        /// of 3.
        /// </summary>
        internal XblNode GetSpecificConfigStruct(I4BWidgetRWMode rwMode)
        {
            int structLength = 6 + EnumItemList.Count * 3;
            if (!string.IsNullOrEmpty(NoSignalText))
            {
                structLength += 3;
            }

            byte[] structByteArray = new byte[structLength];

            // Default
            if (EnumItemList.Any(x => x.IsDefaultItem))
            {
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)EnumItemList.FindIndex(x => x.IsDefaultItem)), 0, structByteArray, 0, 2);
            }
            else
            {
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)65535), 0, structByteArray, 0, 2);
            }

            // Number of items
            ushort numOfItems = (ushort)EnumItemList.Count;
            // Uses the same NoSignalText test as the length and the trailing entry, so the stored
            // count matches the entries written.
            if (UseInverseDefault()) numOfItems++;
            System.Buffer.BlockCopy(BitConverter.GetBytes(numOfItems), 0, structByteArray, 2, 2);

            // Not used, set to 0
            System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)0), 0, structByteArray, 4, 2);

            int writeIdx = 6;

            // For each enumeration item
            foreach (EnumItem item in EnumItemList)
            {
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
                // RW flags
                System.Buffer.BlockCopy(JalvirixI4B.GetRWByte(rwMode, true), 0, structByteArray, writeIdx, 1);
                writeIdx += 1;

                // Text
                System.Buffer.BlockCopy(BitConverter.GetBytes((ushort)NoSignalTextIdx), 0, structByteArray, writeIdx, 2);
            }

            return new XblNode(7u, (uint)structByteArray.Length, structByteArray, false);
        }
        
        /// <summary>
        /// True exactly when a no-signal entry is added to the struct and an extra no-signal row
        /// exists.
        /// </summary>
        internal bool UseInverseDefault()
        {
            return !string.IsNullOrEmpty(NoSignalText);
        }
    }
}
