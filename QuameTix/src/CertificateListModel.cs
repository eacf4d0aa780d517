/*
 * Plain data holders for certificate listings: each entry carries an id, version and file, and a
 * result wraps a list of entries.
 */
namespace QuameTix
{
    public class CertificateListModel
    {
        public string Id { get; set; }
        public string Version { get; set; }
        public string File { get; set; }
    }
    
    public class CertApiResult
    {
        public System.Collections.Generic.IList<CertificateListModel> Items { get; set; }
    }
}
