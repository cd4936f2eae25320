/*
 * Keeps a local cache of video records, downloaded as XML files into an XMLDB folder beside the
 * executable, and searches it by keyword. The constructor either loads the existing DB*.xml files
 * first and then checks the remote index for changed files, or, with no local files, downloads the
 * index and each file it lists before loading. Loading turns each Video element into a VideoItem
 * mapped to lowercase text made of its title, description, URL and tags. GetVedioItemList matches
 * keywords against that text. GetPathInBaseDir keeps each download target inside the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml.Linq;

namespace AllInOneVideoFramework
{
    public class VideoDataSource
    {
        /// <summary>
        /// Static, so every instance of the class shares this one lock.
        /// </summary>
        private static System.Object objSync = new Object();

        /// <summary>
        /// Maps each loaded video to its lowercase search text; it stays null until BuildLocalCache
        /// runs, and GetVedioItemList then returns no results.
        /// </summary>
        Dictionary<VideoItem, string> searchvideo = null;
        XDocument xdoc = null;


        DirectoryInfo basedir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "XMLDB");

        /// <summary>
        /// Why the first download of the video lists failed, or null.
        /// </summary>
        public Exception DownloadError { get; private set; }

        public VideoDataSource()
        {
            // With local files present, the cache is built before the update, so searches have
            // data even if the network step fails; an update that changes files rebuilds the cache
            // itself.
            if (basedir.Exists && basedir.GetFiles("DB*.xml", SearchOption.AllDirectories).Count() > 0)
            {
                lock (objSync)
                {
                    BuildLocalCache();
                }
                UpdateLocalXMLData();
            }
            else
            {
                // Without local files, downloading comes first so BuildLocalCache has files to
                // read.
                UpdateLocalXMLData();
                BuildLocalCache();
            }
        }


        public void BuildLocalCache()
        {
            // Each call replaces the whole cache, so a rebuild drops entries from files that are
            // no longer present.
            searchvideo = new Dictionary<VideoItem,string>();
            foreach (FileInfo file in basedir.GetFiles("DB*.xml", SearchOption.AllDirectories))
            {
                try
                {
                    xdoc = XDocument.Parse(File.ReadAllText(file.FullName));
                }
                catch (System.Exception )
                {
                    // A file that cannot be parsed is deleted and skipped, so it is not parsed
                    // again on the next start.
                    File.Delete(file.FullName);
                    continue;
                }


                foreach (XElement record in xdoc.Descendants("Video"))
                {
                    // An error inside one record, such as a missing Title, URL or Tags element,
                    // skips only that record.
                    try
                    {
                        string contentstring = string.Empty;
                        VideoItem vi = new VideoItem();
                        vi.Title = record.Element("Title").Value.Replace("\n", "").Replace("\n\r", "").Replace("\t", "");
                        vi.Description = record.Element("Description").Value.Replace("\n", "").Replace("\n\r", "").Replace("\t", "");
                        // Repeated because a single Replace only halves a run of spaces: four
                        // spaces become two, then one.
                        while (vi.Description.IndexOf("  ")>=0)
                        {
                            vi.Description = vi.Description.Replace("  ", " ");
                        }
                        if (vi.Description.Length > 250)
                        {
                            // A description over 250 characters is cut to 247 plus "...", so the
                            // result is exactly 250 characters long.
                            vi.Description = vi.Description.Substring(0,247)+"...";
                        }
                        // ThumbURL is not read from the record, so an item whose ThumbURL is still
                        // empty gets this fixed fallback image address.
                        if (string.IsNullOrEmpty(vi.ThumbURL))
                        {
                            vi.ThumbURL = "http://download.codeplex.com/Project/Download/FileDownload.aspx?ProjectName=1video&DownloadId=240711";//default image
                        }
                        vi.URL = record.Element("URL").Value;
                        // The search text is the title, description, URL and each tag, each
                        // followed by a space, and it is lowercased when stored.
                        contentstring = contentstring + vi.Title + " " + vi.Description+ " "+ vi.URL+" ";
                        vi.TagList = new List<string>();
                        foreach (XElement xe in record.Element("Tags").Elements("Tag"))
                        {
                            vi.TagList.Add(xe.Value);
                            contentstring = contentstring + xe.Value + " ";
                        }
                        lock (objSync)
                        {
                            // Records with a blank title are left out; Add throws on a key already
                            // present, which the catch below turns into a skipped record, and what
                            // counts as equal depends on VideoItem.
                            if (!string.IsNullOrEmpty(vi.Title.Trim()))
                            {
                                searchvideo.Add(vi, contentstring.ToLowerInvariant());
                            }
                        }
                    }
                    catch (System.Exception )
                    {

                    }
                }
            }
        }

        public void UpdateLocalXMLData()
        {
            try
            {
                // 1 if XML DB exist connect the remote to update the local
                if (basedir.Exists && basedir.GetFiles("DB*.xml", SearchOption.AllDirectories).Count() > 0)
                {
                    VerifyWithIndexAndDownloadXML();
                }
                else //2 if not connect the remote site to download xml databases and cache it in the local
                {
                    using (WebClient client = new WebClient())
                    {
                        // Downloads through this client use the credentials of the system proxy.
                        client.Proxy.Credentials = WebRequest.GetSystemWebProxy().Credentials;
                        if (!basedir.Exists) Directory.CreateDirectory(basedir.ToString());
                        // Refresh updates the cached state of basedir after the folder is created.
                        basedir.Refresh();

                        //DownLoad Record list
                        string indexURL = GetIndexURL(client);
                        //download the index of the xmls
                        if (!string.IsNullOrEmpty(indexURL))
                        {
                            // The index lists each data file as an XML element whose File child
                            // holds the file name and whose URL child holds its download address.
                            client.DownloadFile(indexURL, basedir.FullName + "/" + "Index.xml");
                            XDocument indexdoc = XDocument.Load(basedir.FullName + "\\" + "Index.xml");
                            foreach (XElement record in indexdoc.Descendants("XML"))
                            {
                                string file = record.Element("File").Value;
                                string url = record.Element("URL").Value;
                                string target = GetPathInBaseDir(file);
                                // A name that resolves outside the folder is skipped rather than
                                // written.
                                if (target == null) continue;
                                client.DownloadFile(url, target);
                            }
                        }
                        else
                        {
                            DownloadError = new WebException("The index URL was not found on the video site.");
                        }
                    }
                }
            }
            catch (System.Exception ex)
            { 
                // Any failure, even one partway through the downloads, is recorded here; files
                // already saved stay on disk.
                DownloadError = ex;
            }
        }

        private string GetPathInBaseDir(string file)
        {
            // The root ends in exactly one separator so a sibling folder such as XMLDB2 fails the
            // prefix test; for example, with root C:\app\XMLDB\ the name "..\x.xml" resolves to
            // C:\app\x.xml and yields null.
            string root = Path.GetFullPath(basedir.FullName).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(root, file));
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? full : null;
        }

        private string GetIndexURL(WebClient webclient)
        {
            string incontent = webclient.DownloadString("http://1video.codeplex.com/wikipage?title=IndexURL");
            // Keeps only the first wikidoc div; the lazy match stops at the first closing div
            // after it.
            incontent = Regex.Match(incontent, @"<div class=""wikidoc"">((.|)*?)</div>", RegexOptions.IgnoreCase).Value;
            // The div tags are stripped and the HTML-decoded remainder is returned as the index
            // address.
            return System.Web.HttpUtility.HtmlDecode(Regex.Replace(incontent, @"<div class=""wikidoc"">|</div>", "", RegexOptions.IgnoreCase));
        }

        public void VerifyWithIndexAndDownloadXML()
        {
            try
            {
                bool hasupdate = false;
                WebClient webclient = new WebClient();
                webclient.Proxy.Credentials = WebRequest.GetSystemWebProxy().Credentials;

                // Needs the local Index.xml; if it cannot be loaded, the catch below ends the
                // check with nothing changed.
                XDocument oldindexdoc = XDocument.Load(basedir.FullName + "\\" + "Index.xml");

                string indexURL = GetIndexURL(webclient);//find url on the codeplexwiki page

                if (!string.IsNullOrEmpty(indexURL))
                {
                    // The new index is read straight from the network and saved to disk only after
                    // some file has been downloaded.
                    XDocument newindexdoc = XDocument.Load(indexURL);
                    if (newindexdoc != null)
                    {
                        foreach (XElement indexrecord in newindexdoc.Descendants("XML"))
                        {
                            string newupdatedate = indexrecord.Element("File").Attribute("UpdateDate").Value;
                            string newfile = indexrecord.Element("File").Value;
                            string newurl = indexrecord.Element("URL").Value;
                            bool isNewIndex = true;
                            // Entries are matched by file name; when the UpdateDate differs, the
                            // file is downloaded again to the old entry's path.
                            foreach (XElement oldindexrecord in oldindexdoc.Descendants("XML"))
                            {
                                string oldupdatedate = oldindexrecord.Element("File").Attribute("UpdateDate").Value;
                                string oldfile = oldindexrecord.Element("File").Value;

                                if (newfile == oldfile)
                                {
                                    isNewIndex = false;
                                    if (newupdatedate != oldupdatedate)
                                    {
                                        string oldtarget = GetPathInBaseDir(oldfile);
                                        if (oldtarget == null) break;
                                        hasupdate = true;
                                        webclient.DownloadFile(newurl, oldtarget);
                                        break;//if found it then break the loop
                                    }
                                }
                            }

                            // A file that the old index does not name is downloaded as a new one.
                            if (isNewIndex)
                            {
                                string newtarget = GetPathInBaseDir(newfile);
                                if (newtarget == null) continue;
                                hasupdate = true;
                                webclient.DownloadFile(newurl, newtarget);
                            }
                        }

                        if (hasupdate)
                        {
                            // The index is saved last, so if a download fails the old dates remain
                            // and the next start tries that file again.
                            webclient.DownloadFile(indexURL, basedir.FullName + "/" + "Index.xml");
                            // The rebuild makes changed and added files searchable.
                            this.BuildLocalCache();
                        }
                    }
                }
            }
            catch (System.Exception )
            { 
            }
        }

        public Queue<VideoItem> GetVedioItemList(string keyword)
        {
            Queue<VideoItem> videoques = new Queue<VideoItem>();

            if (searchvideo != null)
            {
                // The keyword "all", in any letter case, returns every cached video.
                if (keyword.ToLowerInvariant() == "all")
                {
                    foreach (KeyValuePair<VideoItem, string> result in searchvideo)
                    {
                        videoques.Enqueue(result.Key);
                    }
                }
                else
                {
                    // Any other keyword is a case-insensitive substring test on the search text,
                    // so "cat" also matches "category".
                    foreach (KeyValuePair<VideoItem,string> result in searchvideo.Where(v => v.Value.Contains(keyword.ToLowerInvariant())))
                    {
                        videoques.Enqueue(result.Key);
                    }
                }
            }
            // The queue is empty, never null, when the cache is empty or was never built.
            return videoques;
        }
    }
}
