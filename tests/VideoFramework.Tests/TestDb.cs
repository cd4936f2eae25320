using System;
using System.IO;
using System.Linq;

namespace VideoFramework.Tests
{
    /// <summary>
    /// Writes video DB files (Video: Title, Description, URL, Tags/Tag) into an XMLDB folder.
    /// </summary>
    static class TestDb
    {
        /// <summary>The folder exactly as AllInOneVideoFramework.VideoDataSource builds it.</summary>
        public static readonly string AllInOneDir = AppDomain.CurrentDomain.BaseDirectory + "XMLDB";

        /// <summary>The folder as VideoSource.VideoDataSource builds it.</summary>
        public static readonly string VideoSourceDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XMLDB");

        public static string Video(string title, string description, string url, params string[] tags)
        {
            return "<Video><Title>" + title + "</Title><Description>" + description + "</Description><URL>" + url
                + "</URL><Tags>" + string.Concat(tags.Select(t => "<Tag>" + t + "</Tag>")) + "</Tags></Video>";
        }

        public static void Write(string dir, string file, params string[] videos)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, file), "<Videos>" + string.Concat(videos) + "</Videos>");
        }

        public static void Clear(string dir)
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }
}
