/*
 * Holds the fuller firmware record. It shares Id, MajorId, MinorId, KnxAppId and Version with
 * FirmApiListModel, and adds Description and a Files list of slug and url pairs.
 */
using System;
using System.Collections.Generic;

namespace QuameTix.Protocols.IR.API.Models
{
    public class FirmApiModel
    {
        public string Id { get; set; }
        public string MajorId { get; set; }
        public string MinorId { get; set; }
        public string KnxAppId { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public IList<FileApiModel> Files { get; set; }
    }
}
