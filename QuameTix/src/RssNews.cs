/*
 * Serializable record of one news item: title, publication date, description and link.
 */
using System;

namespace QuameTix
{
    [Serializable]
    public class RssNews
    {
        public string Title { get; set; }
        public DateTime PublicationDate { get; set; }
        public string Description { get; set; }
        public string Link { get; set; }
    }
}
