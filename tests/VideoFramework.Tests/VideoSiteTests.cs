/*
 * Runs AllInOneVideoFramework's VideoDataSource against a local stub video site to check how it
 * fills the XMLDB folder from downloads. The VideoSite fixture starts the stub once for the test
 * class and routes web requests to it through the default proxy. Each test then clears the local
 * folder and resets the site's files to DB1 and DB2, so every test starts from an empty local
 * folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AllInOneVideoFramework;
using Xunit;

namespace VideoFramework.Tests
{
    /// <summary>
    /// Runs stubs/videosite.py on a free port of 127.0.0.1, serving a temporary folder of DB files,
    /// and makes it the default web proxy, which the program's WebClient and XDocument.Load use.
    /// </summary>
    public class VideoSite : IDisposable
    {
        public readonly string Data = Path.Combine(Path.GetTempPath(), "videosite-" + Guid.NewGuid().ToString("N"));
        readonly Process server;
        readonly IWebProxy oldProxy = WebRequest.DefaultWebProxy;

        public VideoSite()
        {
            // Binding to port 0 lets the system pick a free port, and the listener is stopped at
            // once so the stub can bind that number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Directory.CreateDirectory(Data);
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "videosite.py");
            server = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" --port " + port + " --data \"" + Data + "\"")
            {
                UseShellExecute = false
            });
            // Polls until the stub accepts connections: each refused attempt waits 100 ms, and
            // once i reaches 100 the filter no longer matches, so the SocketException ends the
            // fixture after about ten seconds.
            for (int i = 0; ; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) when (i < 100) { Thread.Sleep(100); }
            }
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = oldProxy;
            server.Kill();
            server.WaitForExit();
            Directory.Delete(Data, true);
        }
    }

    public class VideoSiteTests : IClassFixture<VideoSite>, IDisposable
    {
        static readonly string Dir = TestDb.AllInOneDir;
        readonly VideoSite site;

        public VideoSiteTests(VideoSite site)
        {
            this.site = site;
            TestDb.Clear(Dir);
            TestDb.Write(site.Data, "DB1.xml", TestDb.Video("Learning WPF", "Styles", "http://videos.example/wpf", "xaml"));
            TestDb.Write(site.Data, "DB2.xml", TestDb.Video("Cooking", "Pasta", "http://videos.example/cooking", "food"));
            // A DB3 added by another test would stay on the shared site, so it is removed to keep
            // each test's starting set at two files.
            foreach (string file in Directory.GetFiles(site.Data, "DB3.xml")) File.Delete(file);
        }

        public void Dispose()
        {
            TestDb.Clear(Dir);
        }

        [Fact]
        public void FirstRunDownloadsTheIndexAndEveryListedFile()
        {
            VideoDataSource vs = new VideoDataSource();

            Assert.True(File.Exists(Path.Combine(Dir, "Index.xml")));
            Assert.True(File.Exists(Path.Combine(Dir, "DB1.xml")));
            Assert.True(File.Exists(Path.Combine(Dir, "DB2.xml")));
            Assert.Equal(new[] { "Cooking", "Learning WPF" }, vs.GetVedioItemList("ALL").Select(v => v.Title).OrderBy(t => t));
        }

        [Fact]
        public void ExistingDbDownloadsChangedAndNewFiles()
        {
            new VideoDataSource();
            TestDb.Write(site.Data, "DB1.xml", TestDb.Video("Learning XAML", "Styles", "http://videos.example/xaml", "xaml"));
            // Moving the time one hour ahead makes the site copy newer than the one just
            // downloaded, which the test expects to trigger a fresh download.
            File.SetLastWriteTime(Path.Combine(site.Data, "DB1.xml"), DateTime.Now.AddHours(1));
            TestDb.Write(site.Data, "DB3.xml", TestDb.Video("Gardening", "Roses", "http://videos.example/garden", "outdoor"));

            VideoDataSource vs = new VideoDataSource();

            // The old DB1 video also had the xaml tag, so a single match shows the local copy was
            // replaced rather than added to.
            Assert.Equal("Learning XAML", vs.GetVedioItemList("xaml").Single().Title);
            Assert.Equal("Gardening", vs.GetVedioItemList("roses").Single().Title);
            Assert.Equal(3, vs.GetVedioItemList("ALL").Count);
        }
    }
}
