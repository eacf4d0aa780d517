/*
 * Keeps an append-only list of link items, each tying a protocol index, an external index and a
 * conversion index together, and serializes it for the XBL image. A collection is a consecutive
 * run of items created together whose final item carries IsLast. Its start index is what
 * GetLinkItem searches forward from. GetLinkTableXBLArray writes 7 bytes per item for the tag 8
 * block.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace QuameTix
{
    public class LinkTable
    {
        /// <summary>
        /// Protocol index of the links of a group of objects that share one external signal; 0
        /// takes the group's first entry.
        /// </summary>
        public enum LinkType
        {
            DEFAULT = 0
        }

        public enum TPFILTERTYPE
        {
            FIRST = 0
        }

        #region Properties

        private List<LinkTableItem> mLinkItemsArray;
        public int ItemCount
        {
            get { return mLinkItemsArray.Count; }
        }
        #endregion


        #region Constructor

        public LinkTable()
        {
            mLinkItemsArray = new List<LinkTableItem>();
        }
        #endregion


        #region Methods

        public Int32 AddLinkItem(LinkTableItem item)
        {
            mLinkItemsArray.Add(item);
            return mLinkItemsArray.Count - 1;
        }

        /// <summary>
        /// Starts at itemID and moves forward until an item with protocolID is found. The IsLast
        /// item ends the search, and a fresh LinkTableItem is returned when nothing matched. An
        /// itemID at or past the end throws from the list indexer.
        /// </summary>
        public LinkTableItem GetLinkItem(int itemID, int protocolID)
        {
            if (mLinkItemsArray[itemID].IdxProtocol == protocolID)
                return mLinkItemsArray[itemID];
            else if (!mLinkItemsArray[itemID].IsLast)
                return GetLinkItem(itemID + 1, protocolID);
            else
                return new LinkTableItem();
        }

        public Int32 CreateNewLinkItem(int protocolID, int externalID, int conversionID, bool isLast = false)
        {
            LinkTableItem item = new LinkTableItem();
            item.IdxLink = mLinkItemsArray.Count;
            item.IdxProtocol = protocolID;
            item.IdxExternal = externalID;
            item.IdxConversion = conversionID;
            item.IsLast = isLast;
            AddLinkItem(item);
            return mLinkItemsArray.Count - 1;
        }

        /// <summary>
        /// Appends one item per external id, marks only the final one IsLast, and returns the first
        /// new index. With five items stored, three ids create items 5, 6 and 7 and return 5. An
        /// empty list adds nothing. conversionIDs needs at least as many entries as externalIDs.
        /// </summary>
        public Int32 CreateLinkTableCollection(int protocolIndex, List<int> externalIDs, List<Int32> conversionIDs)
        {

            int startLinkTableID = mLinkItemsArray.Count;

            for (int i = 0; i < externalIDs.Count; i++)
            {
                if (externalIDs.Count == (i + 1))
                {
                    CreateNewLinkItem(protocolIndex, externalIDs[i], conversionIDs[i], true);
                }
                else
                {
                    CreateNewLinkItem(protocolIndex, externalIDs[i], conversionIDs[i], false);
                }
            }

            return startLinkTableID;
        }

        /// <summary>
        /// Seven bytes per item: IsLast as one byte, the low byte of IdxProtocol, IdxExternal as
        /// four bytes after XBLParser.ReverseBytes, and the low byte of IdxConversion. Taking the
        /// low byte this way assumes a little-endian host.
        /// </summary>
        public byte[] GetLinkTableXBLArray()
        {
            byte[] arrLinkTable = new byte[mLinkItemsArray.Count * 7];
            int itemCount = 0;
            for (int i = 0; i < mLinkItemsArray.Count; i++)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(mLinkItemsArray[i].IsLast), 0, arrLinkTable, itemCount, 1);
                Buffer.BlockCopy(BitConverter.GetBytes(mLinkItemsArray[i].IdxProtocol), 0, arrLinkTable, itemCount + 1, 1);
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt32)mLinkItemsArray[i].IdxExternal)), 0, arrLinkTable, itemCount + 2, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(mLinkItemsArray[i].IdxConversion), 0, arrLinkTable, itemCount + 6, 1);
                itemCount += 7;
            }
            return arrLinkTable;
        }

        public void UpdateLinkTable(int linkIndex, int newExternalID)
        {
            // The item is written back after the change, so the stored entry is updated whether
            // LinkTableItem is a class or a struct.
            LinkTableItem item = mLinkItemsArray[linkIndex];
            item.IdxExternal = newExternalID;
            mLinkItemsArray[linkIndex] = item;
        }

        internal void ClearTable()
        {
            mLinkItemsArray.Clear();
        }

        #endregion
    }
}
