using System.Collections.Generic;

namespace QuameTix.Protocols.I4B.Widget
{
    /// <summary>
    /// Represents a binary item.
    /// </summary>
    public class BinaryItem
    {
        
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the read bit values.
        /// </summary>
        /// <value>
        /// The read bit values.
        /// </value>
        public List<int> ReadBitValues { get; set; }

        /// <summary>
        /// Gets or sets the write bit values.
        /// </summary>
        /// <value>
        /// The write bit values.
        /// </value>
        public List<int> WriteBitValues { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [read only].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [read only]; otherwise, <c>false</c>.
        /// </value>
        public bool ReadOnly { get; set; }

        // Not serialized
        /// <summary>
        /// Gets or sets the index of the text. Not serialized
        /// </summary>
        /// <value>
        /// The index of the text.
        /// </value>
        public int TextIndex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is default item.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is default item; otherwise, <c>false</c>.
        /// </value>
        public bool IsDefaultItem { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryItem" /> class.
        /// </summary>
        /// <param name="baseObject">The base object.</param>
        public BinaryItem(BinaryItem baseObject)
        {
            // The bit lists are copied element by element so the clone never shares a list with
            // the original.
            Text = baseObject.Text;
            ReadBitValues = new List<int>();
            foreach (var r in baseObject.ReadBitValues)
            {
                ReadBitValues.Add(r);
            }
            WriteBitValues = new List<int>();
            foreach (var w in baseObject.WriteBitValues)
            {
                WriteBitValues.Add(w);
            }
            ReadOnly = baseObject.ReadOnly;
            TextIndex = baseObject.TextIndex;
            IsDefaultItem = baseObject.IsDefaultItem;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryItem" /> class.
        /// </summary>
        public BinaryItem()
        {
        }
    }
}
