/*
 * Groups an IR brand's name and id with its models; ToString returns the name, and
 * ContainsRcfValue checks the models by RCF public id.
 */
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Protocols.IR.Models
{
    public class IrBrand
    {
        public IrBrand()
        {
            // Starting with an empty list lets ContainsRcfValue return false on a new brand.
            Models = new List<IrModel>();
        }

        public List<IrModel> Models { get; set; }
        public string Name { get; set; }
        public int Id { get; set; }

        internal bool ContainsRcfValue(int rcfPublicId)
        {
            return Models.Any(x => x.RcfPublicId == rcfPublicId);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
