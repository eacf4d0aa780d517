/*
 * Root of the brands response: GetBrandsList keeps only brands with some type offering an RCF for
 * the product and converts each through GetBrandModel, so every returned brand has at least one
 * model.
 */
using QuameTix.Protocols.IR.Models;
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Protocols.IR.API
{
    public class BrandsResult
    {
        public IList<BrandApiModel> Items { get; set; }

        internal List<IrBrand> GetBrandsList(string product, string rcfCataloguePath)
        {
            List<IrBrand> brants = new List<IrBrand>();

            foreach (BrandApiModel item in Items.Where(x => x.Types.Any(y => y.Rcfs.Any(z => z.product == product))))
            {
                brants.Add(item.GetBrandModel(product, rcfCataloguePath));
            }

            return brants;
        }
    }
}
