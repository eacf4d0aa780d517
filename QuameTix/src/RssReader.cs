/*
 * Fetches a syndication feed into a list of news items when the connection check passes, then
 * writes that list to a local XML cache. Otherwise it returns the cached list, or an empty one.
 * One XmlSerializer for the list type handles both the save and the load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel.Syndication;
using System.Xml;
using System.Xml.Serialization;

namespace QuameTix
{
    public static class RssReader
    {
        public static List<RssNews> Read(string url)
        {
            var news = new List<RssNews>();
            var saveFile = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache) + "JalvirixRSS.xml";
            // One serializer is shared by both branches, so the cache must be read as the same
            // list type it was written as.
            var serializer = new XmlSerializer(news.GetType());

            // create connection to define if we have to read old news from the xml or from the server
            if (JalvirixUtils.CommonUtils.CheckConnection(url))
            {
                try
                {
                    var reader = XmlReader.Create(url);
                    var feed = SyndicationFeed.Load(reader);
                    reader.Close();

                    foreach (var item in feed.Items)
                    {
                        // A feed item without a summary, title or link throws here, which ends
                        // parsing in the catch with the items read so far.
                        var newsItem = new RssNews
                        {
                            Description = item.Summary.Text,
                            PublicationDate = item.PublishDate.DateTime,
                            Title = item.Title.Text,
                            Link = item.Links[0].Uri.ToString()
                        };

                        news.Add(newsItem);
                    }
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError("Unable to parse RSS url " + url, ex);
                    // On a parse failure the partial list is returned and the cache file is left
                    // untouched.
                    return news;
                }

                // remember to save the news obtained
                FileStream output = null;

                // The cache is overwritten only when parsing succeeded, so a broken feed keeps
                // earlier saved news.
                try
                {
                    // FileMode.Create truncates any earlier cache, so the file always holds
                    // exactly the latest parsed list.
                    output = new FileStream(saveFile, FileMode.Create);
                    serializer.Serialize(output, news);
                }
                catch (Exception e)
                {
                    SessionLog.WriteError("Serializating RSS news", e);
                }

                if (output != null)
                    output.Close();
            }
            else
            {
                if (File.Exists(saveFile))
                {
                    FileStream input = null;

                    // read the news file saved
                    try
                    {
                        input = new FileStream(saveFile, FileMode.Open);
                        // If the cache cannot be read or deserialized, the empty list created at
                        // the start is returned.
                        news = (List<RssNews>)serializer.Deserialize(input);
                    }
                    catch
                    {
                        // ignored
                    }

                    if (input != null)
                        input.Close();
                }
            }

            return news;
        }
    }
}
