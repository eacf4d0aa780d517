using System.Collections.Generic;

namespace QuameTix
{
    /// <summary>
    /// The XBL Node class
    /// </summary>
    public class XblNode : XblElement
    {
        private readonly List<XblElement> _children;

        public List<XblElement> Items
        {
            get { return _children; }
        }

        /// <summary>
        /// Construct an XBL Node
        /// </summary>
        /// <param name="tagId">The element tag id</param>
        /// <param name="len">The element length</param>
        /// <param name="content">The raw content</param>
        /// <param name="isContainer">Is container or not</param>
        public XblNode(uint tagId, uint len, byte[] content, bool isContainer)
            : base(tagId, false, len, isContainer, content)
        {
            // Starts with an empty list so Items is never null, even for leaf nodes or null
            // content.
            _children = new List<XblElement>();
            if (isContainer && content != null)
            {
                // Children come only from parsing the raw content, which is also kept whole as
                // rawContent.
                _children = XBLParser.parse(content);
            }

        }
    }
}
