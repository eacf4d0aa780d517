/*
 * Wraps a list of RcfApiListModel entries; Items stays null until assigned.
 */
using System.Collections.Generic;

namespace QuameTix.Protocols.IR.API.Models
{
    public class RcfApiResult
    {
        public IList<RcfApiListModel> Items { get; set; }
    }
}
