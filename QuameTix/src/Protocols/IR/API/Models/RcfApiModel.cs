/*
 * Holds the fuller counterpart of RcfApiListModel, with the same id, publicId, version, crc,
 * created and updated members. Here product is a nested ProductApiModel, and a files list takes
 * the place of fileUrl.
 */
using System.Collections.Generic;

namespace QuameTix.Protocols.IR.API.Models
{
    public class RcfApiModel
    {
        public string id { get; set; }
        public int publicId { get; set; }
        public ProductApiModel product { get; set; }
        public int version { get; set; }
        public int crc { get; set; }
        public string created { get; set; }
        public string updated { get; set; }
        public IList<FileApiModel> files { get; set; }
    }
}
