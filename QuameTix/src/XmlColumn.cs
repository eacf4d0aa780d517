using QuameTix.Common.Models;
using System;

namespace QuameTix
{
    [Serializable]
    public class XmlColumn : IModel<XmlColumn>
    {
        // Control attributes
        public string colName { get; set; }
        public bool signalsEnabled { get; set; }
        public bool diagnosticEnabled { get; set; }

        // Layout attributes
        public int Width { get; set; }

        /// <summary>
        /// Xml data structure containing information about the column info,
        /// such as name, width and visibility (diag and signals).
        /// </summary>
        #region INITIALIZE
        public XmlColumn(XmlColumn baseObject)
        {
            // baseObject must not be null, because CopyFrom reads its members directly.
            this.CopyFrom(baseObject);
        }

        public XmlColumn()
        {
        }
        #endregion
        #region COPY
        /// <summary>
        /// Returns an independent copy. Every member is a value type or an immutable string, so
        /// copying them field by field is enough.
        /// </summary>
        public XmlColumn CopyTo()
        {
            return new XmlColumn{colName = this.colName, diagnosticEnabled = this.diagnosticEnabled, signalsEnabled = this.signalsEnabled, Width = this.Width};
        }
        public void CopyFrom(XmlColumn baseObject)
        {
            this.Width = baseObject.Width;
            this.signalsEnabled = baseObject.signalsEnabled;
            this.diagnosticEnabled = baseObject.diagnosticEnabled;
            this.colName = baseObject.colName;
        }
        #endregion

    }
}
