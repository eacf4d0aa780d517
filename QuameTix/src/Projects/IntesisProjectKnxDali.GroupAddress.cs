/*
 * Declares, inside the partial project class, a value type pairing a group address string with
 * ECG, group, port, signal and instance indices.
 */
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.KNX;
using System.Windows.Forms;
using System.Xml.XPath;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxDali : IntesisProject
    {
        /// <summary>
        /// As a struct, each assignment or pass by value copies all six fields, so changing a copy
        /// leaves the original unchanged.
        /// </summary>
        struct GroupAddressDALI
        {
            public string groupAddress;
            public int ecgIdx;
            public int groupIdx;
            public int portIdx;
            public int signalIdx;
            public int instanceIndex;
        }
    }
}
