using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace VideoSource
{
    /// <summary>
    /// The videos of the DB files XMLDB/DB*.xml under the program's base directory.
    /// </summary>
    public class VideoDataSource
    {
        List<VideoItem> _videos = new List<VideoItem>();

        public VideoDataSource()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XMLDB");
            if (!Directory.Exists(dir))
                return;

            foreach (string file in Directory.GetFiles(dir, "DB*.xml"))
            {
                XDocument doc;
                try
                {
                    doc = XDocument.Load(file);
                }
                catch (XmlException)
                {
                    // a file that does not parse is skipped
                    continue;
                }

                foreach (XElement record in doc.Descendants("Video"))
                {
                    VideoItem item = new VideoItem();
                    item.Title = (string)record.Element("Title");
                    item.Description = (string)record.Element("Description");
                    item.URL = (string)record.Element("URL");
                    item.TagList = record.Descendants("Tag").Select(t => t.Value).ToList();
                    _videos.Add(item);
                }
            }
        }

        /// <summary>
        /// "ALL", in any case, gives every video; any other keyword gives the videos whose title,
        /// description, URL or tags hold it, in any case.
        /// </summary>
        public ObservableCollection<VideoItem> GetVedioItemList(string keyword)
        {
            string k = keyword.ToLowerInvariant();
            if (k == "all")
                return new ObservableCollection<VideoItem>(_videos);

            return new ObservableCollection<VideoItem>(_videos.Where(v =>
                (v.Title + " " + v.Description + " " + v.URL + " " + string.Join(" ", v.TagList)).ToLowerInvariant().Contains(k)));
        }
    }
}
