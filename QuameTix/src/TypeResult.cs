/*
 * Pairs a name with a slug, used as the Type of software entries.
 */
namespace QuameTix
{
    public class TypeResult
    {
        public string Name { get; set; }
        public string Slug { get; set; }
    }
}
