/*
 * Holds a device's settings and its widget list, and supports three operations on them: a deep
 * copy, removal of a widget by position, and serialization to XML. The copy constructor builds new
 * widget objects from each source widget but keeps the same UniqueId. RemoveWidget renumbers the
 * widgets that follow the removed one. ToXMLNode writes Index, Name, Guid and Enabled as
 * attributes, with each widget's node nested under a Widgets child; FirstIndex, LastIndex and
 * IdxCommError are not written.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace QuameTix.Protocols.I4B.Internal
{
    public class I4BDevice
    {
        public bool Enabled { get; set; }
        public List<I4BWidget> Widgets { get; set; }
        public int Index { get; set; }
        public string Name { get; set; }
        public int FirstIndex { get; set; }
        public int LastIndex { get; set; }
        public int IdxCommError { get; set; }
        public Guid UniqueId { get; set; }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public I4BDevice()
        {
            Widgets = new List<I4BWidget>();
            // Each new device gets a fresh Guid, whereas a copy reuses its source's Guid.
            UniqueId = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor Copy
        /// </summary>
        /// <param name="baseObject">Base object for copy</param>
        public I4BDevice(I4BDevice baseObject)
        {
            Index = baseObject.Index;
            Name = baseObject.Name;
            FirstIndex = baseObject.FirstIndex;
            LastIndex = baseObject.LastIndex;
            IdxCommError = baseObject.IdxCommError;
            UniqueId = baseObject.UniqueId;
            // A new list means adding or removing widgets on the copy leaves the source's list
            // untouched.
            Widgets = new List<I4BWidget>();
            Enabled = baseObject.Enabled;
            foreach (I4BWidget widget in baseObject.Widgets)
            {
                Widgets.Add(new I4BWidget(widget));
            }
        }

        /// <summary>
        /// Removes input widget
        /// </summary>
        internal void RemoveWidget(int widgIdx)
        {
            // An index equal to or past Count is logged as an error instead of throwing.
            if (widgIdx < Widgets.Count)
            {
                Widgets.RemoveAt(widgIdx);
                // Recalculate widget indexes
                for (int i = 0; i < Widgets.Count; i++)
                {
                    // Later widgets shift down by one; for example, removing position 1 from
                    // widgets indexed 0, 1, 2 leaves 0, 1.
                    if (Widgets[i].Index > widgIdx)
                    {
                        Widgets[i].Index--;
                    }
                }
            }
            else
            {
                SessionLog.WriteError("Unable to remove widget. Index out of range");
            }
        }

        /// <summary>
        /// Generate the XML node for this class
        /// </summary>
        /// <param name="xDoc">Base xml document</param>
        internal XmlNode ToXMLNode(XmlDocument xDoc)
        {
            XmlElement xBase = xDoc.CreateElement("I4BDevice");
            xBase.SetAttribute("Index", Index.ToString());
            // Throws if Name is null.
            xBase.SetAttribute("Name", Name.ToString());
            xBase.SetAttribute("Guid", UniqueId.ToString());
            xBase.SetAttribute("Enabled", Enabled.ToString());

            XmlElement xChild = xDoc.CreateElement("Widgets");
            foreach (var wdg in Widgets)
            {
                // Each widget node is created from the same xDoc, so it can be appended here.
                xChild.AppendChild(wdg.ToXMLNode(xDoc));
            }

            xBase.AppendChild(xChild);
            return xBase;
        }
    }
}
