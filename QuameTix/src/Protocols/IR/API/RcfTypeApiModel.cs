/*
 * One RCF entry of a type, matched on product by BrandApiModel.
 */
namespace QuameTix.Protocols.IR.API
{
    public class RcfTypeApiModel
    {
        public string rcf { get; set; }
        public int publicid { get; set; }
        public string product { get; set; }
    }
}
