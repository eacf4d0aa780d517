/*
 * Holds one entry of RcfApiResult.Items. Here product is a plain string and fileUrl a single
 * string, whereas RcfApiModel nests a ProductApiModel and a files list.
 */
namespace QuameTix.Protocols.IR.API.Models
{
    public class RcfApiListModel
    {
        public string id { get; set; }
        public int publicId { get; set; }
        public string product { get; set; }
        public int crc { get; set; }
        public int version { get; set; }
        public string fileUrl { get; set; }
        public string created { get; set; }
        public string updated { get; set; }
    }
}
