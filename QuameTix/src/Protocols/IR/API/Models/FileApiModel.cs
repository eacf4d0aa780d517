/*
 * Holds a slug and a url string with no logic; FirmApiModel.Files and RcfApiModel.files hold lists
 * of this type.
 */
namespace QuameTix.Protocols.IR.API.Models
{
    public class FileApiModel
    {
        public string slug { get; set; }
        public string url { get; set; }
    }
}
