namespace QuameTix
{
    /// <summary>
    /// Xbl Element class
    /// </summary>
    public class XblElement
    {
        private uint _tagId;
        private bool _specialTag;
        private bool _specialLen;
        private uint _len;
        private byte[] _rawContent;

        /// <summary>
        /// Get or set the tag identifier
        /// </summary>
        /// <returns>The tag identifier</returns>
        public uint tagId
        {
            get
            {
                return _tagId;
            }
            set
            {
                _tagId = value;
            }
        }

        /// <summary>
        /// Stored as given; the array constructor always sets it true and the node constructor
        /// always false.
        /// </summary>
        public bool specialTag
        {
            get
            {
                return _specialTag;
            }
            set
            {
                _specialTag = value;
            }
        }

        /// <summary>
        /// For an array this is the total of all item lengths plus item id sizes, as described in
        /// its constructor.
        /// </summary>
        public uint len
        {
            get
            {
                return _len;
            }
            set
            {
                _len = value;
            }
        }

        /// <summary>
        /// Node constructors pass their container flag here, so for a node this is true exactly
        /// when the content holds child elements.
        /// </summary>
        public bool specialLen
        {
            get
            {
                return _specialLen;
            }
            set
            {
                _specialLen = value;
            }
        }

        /// <summary>
        /// The array is kept by reference, so changes made through it are visible to every holder.
        /// </summary>
        public byte[] rawContent
        {
            get
            {
                return _rawContent;
            }
            set
            {
                _rawContent = value;
            }
        }


        /// <summary>
        /// Construct an XBL Element
        /// </summary>
        /// <param name="tagId">The element tag identifier</param>
        /// <param name="specialTag">The special tag flag</param>
        /// <param name="len">The element length</param>
        /// <param name="specialLen">The special length flag</param>
        /// <param name="content">The raw content</param>
        public XblElement(uint tagId, bool specialTag, uint len, bool specialLen, byte[] content)
        {
            // Every value is stored as given, with no checks; null content is accepted.
            _tagId = tagId;
            _specialTag = specialTag;
            _len = len;
            _specialLen = specialLen;
            _rawContent = content;
        }
    }


}
