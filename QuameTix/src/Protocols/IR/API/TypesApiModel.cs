/*
 * A brand's model type: its Uids fill IrModel.Uuids and its Rcfs decide per product whether it is
 * included.
 */
using System.Collections.Generic;

namespace QuameTix.Protocols.IR.API
{
    public class TypesApiModel
    {
        public string Id { get; set; }
        public int PublicId { get; set; }
        public string Name { get; set; }
        public IList<UuidApiModel> Uids { get; set; }
        public IList<RcfTypeApiModel> Rcfs { get; set; }
    }
}
