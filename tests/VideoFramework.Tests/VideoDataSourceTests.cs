/*
 * Checks AllInOneVideoFramework's VideoDataSource and SearchResultModelView against DB files in
 * the local XMLDB folder, with the web proxy pointed at a closed port. xUnit builds a new instance
 * per test, so the constructor rewrites two files holding four videos before each test, and
 * Dispose restores the proxy and deletes the folder. The tests expect the header to be the keyword
 * as typed, followed by the match count in brackets.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using AllInOneVideoFramework;
using Xunit;

namespace VideoFramework.Tests
{
    public class VideoDataSourceTests : IDisposable
    {
        static readonly string Dir = TestDb.AllInOneDir;
        /// <summary>
        /// Saved before the constructor replaces the process-wide default proxy, so Dispose can put
        /// it back for later test classes.
        /// </summary>
        readonly IWebProxy oldProxy = WebRequest.DefaultWebProxy;

        public VideoDataSourceTests()
        {
            // No video site: the update check fails at once on a closed port of this machine.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            TestDb.Clear(Dir);
            TestDb.Write(Dir, "DB1.xml",
                TestDb.Video("Learning WPF", "Styles   and templates", "http://videos.example/wpf", "xaml"),
                TestDb.Video(" ", "no title", "http://videos.example/none"));
            TestDb.Write(Dir, "DB2.xml",
                TestDb.Video("Cooking", "Pasta at home", "http://videos.example/Kitchen/1", "Food", "Italian"),
                TestDb.Video("Gardening", "Roses", "http://videos.example/garden", "outdoor"));
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = oldProxy;
            TestDb.Clear(Dir);
        }

        [Fact]
        public void AllListsEveryVideoWithATitleFromEveryFile()
        {
            SearchResultModelView model = new SearchResultModelView(new VideoDataSource(), "ALL");

            Assert.Equal("ALL(3)", model.Header);
            Assert.Equal(new[] { "Cooking", "Gardening", "Learning WPF" }, model.Videos.Select(v => v.Title).OrderBy(t => t));
            VideoItem wpf = model.Videos.Single(v => v.Title == "Learning WPF");
            // The description was written with three spaces between words, and the test expects
            // them collapsed to one.
            Assert.Equal("Styles and templates", wpf.Description);
            Assert.Equal("Tags : xaml", wpf.Tags);
        }

        [Theory]
        [InlineData("COOKING")]  // title
        [InlineData("pasta AT")] // description
        [InlineData("kitchen")]  // URL
        [InlineData("italian")]  // tag
        public void SearchMatchesTitleDescriptionUrlOrTagsInAnyCase(string keyword)
        {
            SearchResultModelView model = new SearchResultModelView(new VideoDataSource(), keyword);

            Assert.Equal(keyword + "(1)", model.Header);
            Assert.Equal("Cooking", model.Videos.Single().Title);
        }

        [Fact]
        public void SearchWithNoMatchHasAnEmptyList()
        {
            SearchResultModelView model = new SearchResultModelView(new VideoDataSource(), "Opera");

            Assert.Equal("Opera(0)", model.Header);
            Assert.Empty(model.Videos);
        }

        [Fact]
        public void UnreadableFileIsDeletedAndTheOthersLoad()
        {
            // Cut off after an opening tag, so it cannot parse; the test expects this file deleted
            // and the other two still loaded, three titled videos.
            File.WriteAllText(Path.Combine(Dir, "DB3.xml"), "<Videos><Video>");

            VideoDataSource vs = new VideoDataSource();

            Assert.False(File.Exists(Path.Combine(Dir, "DB3.xml")));
            Assert.Equal(3, vs.GetVedioItemList("all").Count);
        }
    }
}
