/*
 * API brand record that GetBrandModel turns into an IrBrand, adding one IrModel for each type that
 * lists an RCF entry for the requested product.
 */
using QuameTix.Protocols.IR.Models;
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Protocols.IR.API
{
    public class BrandApiModel
    {
        public string Id { get; set; }
        public int PublicId { get; set; }
        public string Name { get; set; }
        public IList<TypesApiModel> Types { get; set; }

        internal IrBrand GetBrandModel(string product, string rcfCataloguePath)
        {
            IrBrand brand = new IrBrand() { Name = Name, Id = PublicId };
           
            foreach (TypesApiModel model in Types.Where(x => x.Rcfs.Any(y => y.product == product)))
            {
                // If a type lists several entries for the product, the first one's publicid
                // becomes the model's RCF id.
                int rcfPublicId = model.Rcfs.First(x => x.product == product).publicid;
                brand.Models.Add(new IrModel(model, rcfPublicId, rcfCataloguePath));
            }

            return brand;
        }
    }
}
