/*
 * Wraps a list of FirmApiListModel entries; Items stays null until assigned.
 */
using System.Collections.Generic;

namespace QuameTix.Protocols.IR.API.Models
{
    public class FirmApiResult
    {
        public IList<FirmApiListModel> Items { get; set; }
    }
}
