/*
 * Plain data record for a time zone entry: a display name, an index, a UTC string and two ids.
 */
namespace QuameTix
{
    class IntesisTimeZone
    {
        public string DisplayName { get; set; }
        public int Index { get; set; }
        public string UtcString { get; set; }
        public string Id { get; set; }
        public string Zid { get; set; }

        public IntesisTimeZone()
        {
        }
    }
}
