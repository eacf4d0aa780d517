/*
 * Holds one entry of FirmApiResult.Items as seven strings. Unlike FirmApiModel, it adds Family and
 * AppName and has no Description or Files.
 */
using System;

namespace QuameTix.Protocols.IR.API.Models
{
    public class FirmApiListModel
    {
        public string Id { get; set; }
        public string Family { get; set; }
        public string AppName { get; set; }
        public string MajorId { get; set; }
        public string MinorId { get; set; }
        public string KnxAppId { get; set; }
        public string Version { get; set; }
    }
}
