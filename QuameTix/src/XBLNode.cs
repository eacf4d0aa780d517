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
        /// <param name="tag">The element tag id</param>
        /// <param name="len">The element length</param>
        /// <param name="val">The raw content</param>
        /// <param name="isNode">Is container or not</param>
        public XblNode(uint tag, uint len, byte[] val, bool isNode = false)
            : base(tag, false, len, isNode, val)
        {
            // Starts with an empty list so Items is never null, even for leaf nodes or null
            // content.
            _children = new List<XblElement>();
            if (isNode && val != null)
            {
                // Children come only from parsing the raw content, which is also kept whole as
                // rawContent.
                _children = XBLParser.parse(val);
            }

        }

        /// <summary>
        /// An empty container; children are added to Items and UpdateNodeLenghtAndData sets its
        /// length and content.
        /// </summary>
        public XblNode(uint tag)
            : this(tag, 0, null, true)
        {
        }

        /// <summary>
        /// As the four-argument form, with the content taken from val starting at offset (len bytes
        /// of it for a leaf, the rest of it for a container).
        /// </summary>
        public XblNode(uint tag, uint len, byte[] val, bool isNode, int offset)
            : this(tag, len, Slice(val, offset, isNode ? -1 : (int)len), isNode)
        {
        }

        private static byte[] Slice(byte[] val, int offset, int count)
        {
            if (val == null || offset == 0)
                return val;
            if (count < 0)
                count = val.Length - offset;
            byte[] part = new byte[count];
            System.Buffer.BlockCopy(val, offset, part, 0, count);
            return part;
        }

        #region Tags

        /// <summary>
        /// Tag of the Modbus router's external node.
        /// </summary>
        public enum Tag
        {
            mbRouterEntry = 13
        }

        /// <summary>
        /// Children of the Modbus router's external node, in the order it writes them.
        /// </summary>
        public enum MBRTag
        {
            MBRCommConfig = 1,
            MBRTCPConfig = 2,
            MBRExternalConfig = 3,
            MBRConversions = 4
        }

        /// <summary>
        /// Serial line settings of the Modbus router, in the order they are written.
        /// </summary>
        public enum MBCommConfigTag
        {
            baudRate = 1,
            dataBits = 2,
            parityValue = 3,
            stopBits = 4,
            timerInterframe = 5,
            timeout = 6
        }

        /// <summary>
        /// TCP settings of the Modbus router, in the order they are written.
        /// </summary>
        public enum MBCommTCPConfigTag
        {
            port = 1,
            timerKeepAlive = 2
        }

        #endregion
    }
}
