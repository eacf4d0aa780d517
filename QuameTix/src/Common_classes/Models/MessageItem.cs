/*
 * Turns a log or trace entry into one display line and records its category and creation time. The
 * text constructor wraps INFO and ERROR messages in asterisks. The byte and int constructors
 * render frames as two-digit hex, prefixed with "[Tx] " or "[Rx] " by category. Every constructor
 * strips CR and LF, so each item stays on a single line. The stored string, category and timestamp
 * are fixed at construction and exposed read-only.
 */
using System;
using System.Text;

namespace QuameTix.Common_classes.Models
{
    public class MessageItem
    {
        /// <summary>
        /// The final formatted text, returned as-is by ToString.
        /// </summary>
        private string __rawString;
        private MessageCategory __cat;
        /// <summary>
        /// Taken from DateTime.Now in local time when the item is built, not when it is shown.
        /// </summary>
        private DateTime __timestamp;

        public MessageItem(string msg, MessageCategory cat)
        {
            string pre, post;

            // Only MSG_INFO and MSG_ERROR are decorated: "Connected" with MSG_INFO becomes "***
            // Connected ***". Every other category, including values outside the listed ones,
            // keeps the text unchanged.
            switch (cat)
            {
                case MessageCategory.MSG_DEBUG:
                    pre = "";
                    post = "";
                    break;
                case MessageCategory.MSG_INFO:
                case MessageCategory.MSG_ERROR:
                    pre = "*** ";
                    post = " ***";
                    break;
                case MessageCategory.MSG_RX:
                    pre = "";
                    post = "";
                    break;
                case MessageCategory.MSG_TX:
                    pre = "";
                    post = "";
                    break;
                default:
                    pre = "";
                    post = "";
                    break;
            }
            // CR and LF are removed after wrapping and without inserting a space, so "a\r\nb"
            // becomes "ab".
            __rawString = pre + msg + post;

            // Remove all CR/LF character combinations
            __rawString = __rawString.Replace("\r", "");
            __rawString = __rawString.Replace("\n", "");

            __cat = cat;
            __timestamp = DateTime.Now;
        }

        /// <summary>
        /// Construct an item for Byte strings
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="cat"></param>
        public MessageItem(byte[] msg, MessageCategory cat)
        {
            StringBuilder formatted = new StringBuilder();
            
            // Only TX and RX get a direction prefix; other categories produce bare hex.
            if (cat == MessageCategory.MSG_TX)
            {
                formatted.Append("[Tx] ");
            }
            else if (cat == MessageCategory.MSG_RX)
            {
                formatted.Append("[Rx] ");
            }
            // Bytes are joined by single spaces with no trailing space: {0x01, 0xAB} as MSG_TX
            // gives "[Tx] 01 AB". An empty array leaves only the prefix, and a null array throws
            // at msg.Length.
            for (int i = 0; i < msg.Length; i++)
            {
                formatted.Append(msg[i].ToString("X2"));
                if (i < msg.Length - 1)
                {
                    formatted.Append(' ');
                }
            }
            __rawString = formatted.ToString();

            // Remove all CR/LF character combinations
            __rawString = __rawString.Replace("\r", "");
            __rawString = __rawString.Replace("\n", "");

            formatted.Clear();
            __cat = cat;
            __timestamp = DateTime.Now;
        }

        /// <summary>
        /// Construct an item for Int strings (Used for IntesisConnect communication)
        /// Low-order byte as hex values. Call out High-order non-zero bytes with *
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="cat"></param>
        public MessageItem(int[] msg, MessageCategory cat)
        {
            // Unlike the byte constructor, this one has to show values wider than a byte, so it
            // marks them instead of widening the hex.
            StringBuilder formatted = new StringBuilder();

            if (cat == MessageCategory.MSG_TX)
            {
                formatted.Append("[Tx] ");
            }
            else if (cat == MessageCategory.MSG_RX)
            {
                formatted.Append("[Rx] ");
            }
            for (int i = 0; i < msg.Length; i++)
            {
                // Only bits 0–7 are printed. Bits 8–15 only decide the '*' marker, and higher bits
                // are ignored completely, so 0x10005 prints as "05" with no marker.
                formatted.Append((msg[i]  & 0xFF).ToString("X2"));
                // A non-zero second byte puts '*' where the separating space would go: {0x1A5,
                // 0x02} gives "A5*02". A flagged last element ends the line with '*'.
                if (((msg[i] >> 8) & 0xFF)  != 0)
                {
                    formatted.Append('*');
                }
                else if (i < msg.Length - 1)
                {
                    formatted.Append(' ');
                }
            }
            __rawString = formatted.ToString();

            // Remove all CR/LF character combinations
            __rawString = __rawString.Replace("\r", "");
            __rawString = __rawString.Replace("\n", "");

            formatted.Clear();
            __cat = cat;
            __timestamp = DateTime.Now;
        }


        /// <summary>
        /// Read-only; the category is fixed by whichever constructor built the item.
        /// </summary>
        public MessageCategory category
        {
            get { return __cat; }
        }

        public DateTime timestamp
        {
            get { return __timestamp; }
        }

        /// <summary>
        /// Returns itself as a string, with some special formatting
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns only the formatted text; the timestamp and category are not included and
            // must be read from their properties.
            return __rawString;            
        }
    }
}
