/*
 * Holds the outcome of one keyword search against a VideoDataSource: the matching videos and a
 * header label that shows the keyword with its match count.
 */
using System.Collections.Generic;

namespace AllInOneVideoFramework
{
    public class SearchResultModelView
    {
        VideoDataSource _videoSource = null;

        public SearchResultModelView(VideoDataSource videoDataSource, string keyword)
        {
            _videoSource = videoDataSource;
            this.Keyword = keyword;
            // The search runs only here, so setting Keyword later changes neither Videos nor
            // Header.
            Videos = _videoSource.GetVedioItemList(Keyword);
            if (Videos.Count > 0)
            {
                // For example, the keyword "cat" with 3 matches gives the header "cat(3)".
                Header = Keyword + "(" + Videos.Count.ToString() + ")";
            }
            else
            {
                Header = Keyword + "(0)";
            }
        }

        private string _Keyword;
        public string Keyword
        {
            get { return _Keyword; }
            set { _Keyword = value; }
        }

        private Queue<VideoItem> _Videos;
        public Queue<VideoItem> Videos
        {
            get { return _Videos; }
            set { _Videos = value; }
        }

        private string _Header;
        public string Header
        {
            get { return _Header; }
            set { _Header = value; }
        }
    }
}
