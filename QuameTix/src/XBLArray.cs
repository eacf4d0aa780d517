using System.Collections.Generic;

namespace QuameTix
{
    /// <summary>
    /// Xbl Array class
    /// </summary>
    public class XblArray : XblElement
    {
        private List<XblElement>[] _items;
        private byte[][] _binaryItems;
        private bool _containsXBL;
        /// <summary>
        /// Items is only allocated when the array contains subelements; otherwise it stays null.
        /// </summary>
        public List<XblElement>[] Items { get { return _items; } set { _items = value; } }
        public byte[][] BinItems { get { return _binaryItems; } }
        public bool ContainsXBL { get { return _containsXBL; } set { _containsXBL = value; } }

        /// <summary>
        /// Construct an XBL Array object
        /// </summary>
        /// <param name="tagId">Array tagId</param>
        /// <param name="len">Array total size (all items lengths + items ids sizes) </param>
        /// <param name="content">Array raw content</param>
        /// <param name="containsXBL">TRUE if the array items contain subelements</param>
        /// <param name="numElements">Number of items found in the array</param>
        public XblArray(uint tagId, uint len, byte[] content, bool containsXBL, int numElements)
            : base(tagId, true, len, false, content)
        {
            _containsXBL = containsXBL;
            if (containsXBL)
            {
                _items = new List<XblElement>[numElements];
            }
            // Raw item slots are always allocated, whether or not the items hold subelements, one
            // per item.
            _binaryItems = new byte[numElements][];
        }
        /// <summary>
        /// Grows Items by size slots while keeping existing entries; it throws if Items was never
        /// allocated, and BinItems is not resized with it.
        /// </summary>
        public void IncrementItems(uint size)
        {
            List<XblElement>[] newItems = new List<XblElement>[_items.Length + size];
            System.Array.Copy(_items, 0, newItems, 0, _items.Length);
            _items = newItems;
        }


    }


}
