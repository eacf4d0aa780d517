/*
 * Data shapes for software entries. SoftwareResult holds full details, including created and
 * updated text, SwApiListModel holds a shorter listing, and SwApiResult wraps a list of those
 * listings. Type uses TypeResult in both.
 */
namespace QuameTix
{
    public class SoftwareResult
    {
        public string Id { get; set; }
        public TypeResult Type { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public string File { get; set; }
        public string Created { get; set; }
        public string Updated { get; set; }
    }

    public class SwApiListModel
    {
        public string Id { get; set; }
        public TypeResult Type { get; set; }
        public string Version { get; set; }
        public string File { get; set; }
    }
    
    public class SwApiResult
    {
        public System.Collections.Generic.IList<SwApiListModel> Items { get; set; }
    }
}
