/*
 * Holds a named state map with its index, element count, default state and list of values.
 */
using System.Collections.Generic;

namespace QuameTix.Protocols.BAC
{
    public class BACnetMAPState
    {
        public string Name { get; set; }
        public int Index { get; set; }
        public int ElementsCount { get; set; }
        public int DefaultState { get; set; }
        public List<int> Values { get; set; }

        /// <summary>
        /// Values is assigned, not copied, so the copy and the source share one list, and changes
        /// to its entries show in both.
        /// </summary>
        public BACnetMAPState(BACnetMAPState baseObject)
        {
            this.Name = baseObject.Name;
            this.Index = baseObject.Index;
            this.DefaultState = baseObject.DefaultState;
            this.ElementsCount = baseObject.ElementsCount;
            this.Values = baseObject.Values;
        } 
        public BACnetMAPState() { }
    }
}
