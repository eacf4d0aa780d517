/*
 * A StringWriter whose Encoding property reports the encoding passed to its constructor instead of
 * the default one.
 */
using System.IO;
using System.Text;

namespace QuameTix
{
    public class StringWriterWithEncoding : StringWriter
    {
        private Encoding encoding;

        public StringWriterWithEncoding(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public override Encoding Encoding
        {
            get { return encoding; }
        }
    }
}
