namespace QuameTix.Protocols.I4B.Widget
{
    /// <summary>
    /// Represents an enumeration item.
    /// </summary>
    public class EnumItem
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public int Value { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [read only].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [read only]; otherwise, <c>false</c>.
        /// </value>
        public bool ReadOnly { get; set; }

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
        /// Initializes a new instance of the <see cref="EnumItem" /> class.
        /// </summary>
        /// <param name="baseObject">The base object.</param>
        public EnumItem(EnumItem baseObject)
        {
            // Copies every field, including TextIndex, so a clone packs with the same text index.
            Text = baseObject.Text;
            Value = baseObject.Value;
            ReadOnly = baseObject.ReadOnly;
            TextIndex = baseObject.TextIndex;
            IsDefaultItem = baseObject.IsDefaultItem;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumItem" /> class.
        /// </summary>
        public EnumItem()
        {
        }
    }
}
