/*
 * Holds a name and a slug; RcfApiModel.product uses this type.
 */
namespace QuameTix.Protocols.IR.API.Models
{
    public class ProductApiModel
    {
        public string name { get; set; }
        public string slug { get; set; }
    }
}
