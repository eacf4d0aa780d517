using System.Collections.Generic;

namespace QuameTix.Protocols.KNX.External
{
    /// <summary>
    /// A communication object read from an ETS project: its flags, name, datapoint type and
    /// object size texts, and the ids of the group address it sends to and of those it listens
    /// to.
    /// </summary>
    public class KnxProjComObject
    {
        public bool W { get; set; }
        public bool R { get; set; }
        public bool CommEnabled { get; set; }
        public bool Ri { get; set; }
        public bool T { get; set; }
        public bool U { get; set; }
        public string Description { get; set; }
        public string DataType { get; set; }
        public string ObjectSize { get; set; }
        public string SendingName { get; set; }
        public List<string> ListeningName { get; set; }

        public KnxProjComObject()
        {
            Description = "";
            DataType = "";
            ObjectSize = "";
            SendingName = "";
            ListeningName = new List<string>();
        }
    }
}
