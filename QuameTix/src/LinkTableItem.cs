/*
 * Data record for one link table row: four integer indexes and a flag marking the last row.
 */
namespace QuameTix
{
    public class LinkTableItem
    {
        public int IdxLink { get; set; }
        public int IdxProtocol { get; set; }
        public int IdxExternal { get; set; }
        public int IdxConversion { get; set; }
        public bool IsLast { get; set; }

        public LinkTableItem()
        {
        }
    }
}
