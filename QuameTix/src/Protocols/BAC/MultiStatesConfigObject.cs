using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// The state texts of a multistate point. TextsList holds one text per state, so its count is
    /// expected to equal ElementsCount. The copy constructor copies the list, so editing the texts
    /// of a copy leaves the source untouched.
    /// </summary>
    public class MultiStatesConfigObject
    {
        public string Name { get; set; }
        public int Index { get; set; }
        public int ElementsCount { get; set; }
        public List<string> TextsList { get; set; }

        public MultiStatesConfigObject(MultiStatesConfigObject baseObject)
        {
            Name = baseObject.Name;
            Index = baseObject.Index;
            ElementsCount = baseObject.ElementsCount;
            TextsList = baseObject.TextsList.ToList();
        }

        public MultiStatesConfigObject()
        {
            TextsList = new List<string>();
        }
    }
}
