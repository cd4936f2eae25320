/*
 * Builds one tab's results view: the constructor queries the data source at once, shows either the
 * matches or a no-record notice, and rewrites the owning tab's header with the count. Links and
 * double-clicked items are opened through the system shell only when they are absolute http or
 * https addresses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Navigation;
using VideoSource;
using System.Diagnostics;


namespace VideoBrowser
{
    /// <summary>
    /// Interaction logic for SearchResult.xaml
    /// </summary>
    public partial class SearchResult : System.Windows.Controls.UserControl
    {
        private string _keyword;

        public SearchResult(TabItem theTabItem, string keyword, VideoDataSource vs)
        {
            InitializeComponent();
            _keyword = keyword;

            ObservableCollection<VideoItem> videos = vs.GetVedioItemList(_keyword.Trim());

            if (videos.Count > 0)
            {
                //record is found
                VideoList.Visibility = Visibility.Visible;
                VideoList.ItemsSource = videos;
                // The header becomes the keyword followed by its match count, for example
                // "cats(3)" for three videos.
                theTabItem.Header = keyword + "(" + videos.Count + ")";

            }
            else
            {
                // no record found
                VideoList.Visibility = Visibility.Hidden;
                // Hidden keeps the list's layout space, and NoRecord appears in its place.
                NoRecord.Visibility = Visibility.Visible;
                theTabItem.Header = keyword + "(0)";
            }



        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (e.Uri.IsAbsoluteUri && (e.Uri.Scheme == Uri.UriSchemeHttp || e.Uri.Scheme == Uri.UriSchemeHttps))
                Process.Start(e.Uri.AbsoluteUri);
        }

        private void VideoList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            VideoItem item = VideoList.SelectedItem as VideoItem;
            Uri uri;
            // Nothing opens when no item is selected or when its URL is not an absolute http or
            // https address.
            if (item != null && Uri.TryCreate(item.URL, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                Process.Start(item.URL);
        }
    }
}
