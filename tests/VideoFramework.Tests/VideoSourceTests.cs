/*
 * Checks VideoSource's VideoDataSource, which only reads local files, so no proxy is set up;
 * before each test the constructor writes two DB files holding three videos plus an unparsable
 * DB3.
 */
using System;
using System.IO;
using System.Linq;
using VideoSource;
using Xunit;

namespace VideoFramework.Tests
{
    public class VideoSourceTests : IDisposable
    {
        static readonly string Dir = TestDb.VideoSourceDir;

        public VideoSourceTests()
        {
            TestDb.Clear(Dir);
            TestDb.Write(Dir, "DB1.xml",
                TestDb.Video("Learning WPF", "Styles", "http://videos.example/wpf", "xaml"),
                TestDb.Video("Cooking", "Pasta at home", "http://videos.example/Kitchen/1", "Food", "Italian"));
            TestDb.Write(Dir, "DB2.xml", TestDb.Video("Gardening", "Roses", "http://videos.example/garden", "outdoor"));
            // XDocument.Load throws XmlException on this cut-off document, so the data source
            // skips it and still lists the other three videos.
            File.WriteAllText(Path.Combine(Dir, "DB3.xml"), "<Videos><Video>");
        }

        public void Dispose()
        {
            TestDb.Clear(Dir);
        }

        [Fact]
        public void AllGivesEveryVideoAndSkipsAnUnparsableFile()
        {
            Assert.Equal(new[] { "Cooking", "Gardening", "Learning WPF" },
                new VideoDataSource().GetVedioItemList("All").Select(v => v.Title).OrderBy(t => t));
        }

        [Theory]
        [InlineData("COOKING")]  // title
        [InlineData("pasta AT")] // description
        [InlineData("kitchen")]  // URL
        [InlineData("italian")]  // tag
        public void KeywordMatchesTitleDescriptionUrlOrTagsInAnyCase(string keyword)
        {
            // The keyword and the joined text are both lowercased, so "pasta AT" becomes "pasta
            // at" and matches the description "Pasta at home".
            Assert.Equal("Cooking", new VideoDataSource().GetVedioItemList(keyword).Single().Title);
        }
    }
}
