/*
 * Shows the search results for one tab. The constructor starts the search, and its outcome sets
 * the tab header, the data context and whether the list or the "no record" panel is visible.
 * Hyperlinks and double-clicked list items open their URL in the default browser, but only for
 * absolute http or https addresses.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Navigation;


using System.Web;
using System.Threading;
using System.Windows.Threading;

namespace AllInOneVideoFramework
{   
    public partial class SearchResult : UserControl
    {
        SearchResultModelView model = null;
                
        public SearchResult(TabItem tb,VideoDataSource videoDataSource, string keyword)
        {
            InitializeComponent();
            
            this.GetResult(tb, videoDataSource, keyword);            
        }

        private void GetResult(TabItem tb, VideoDataSource videoDataSource, string keyword)
        {            
            // The worker thread only queues the work to the dispatcher, so the model is built on
            // the UI thread after the constructor returns. Until then the tab keeps whatever
            // header the caller gave it.
            Thread t = new Thread(delegate()
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {    
                        model = new SearchResultModelView(videoDataSource, keyword); 
                        this.DataContext = model;

                        // The header is set in both branches. An empty result hides the list and
                        // shows the NoRecord element instead.
                        if (model.Videos.Count > 0)
                        {
                            tb.Header = model.Header;

                            VideoList.Visibility = Visibility.Visible;
                            VideoList.ItemsSource = model.Videos;
                        }
                        else
                        {
                            tb.Header = model.Header;

                            VideoList.Visibility = Visibility.Hidden;
                            NoRecord.Visibility = Visibility.Visible;
                        }
                    }));
            });
            t.Start();        
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            OpenInBrowser(e.Uri.AbsoluteUri);
        }

        private static void OpenInBrowser(string url)
        {
            Uri uri;
            // Anything else, such as a relative path or an ftp address, is ignored without any
            // message.
            if (Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
        }

        private void VideoList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (VideoList.SelectedItem != null)
            {               
                // Items come from model.Videos, which is what allows the cast.
                VideoItem playobj = ((VideoItem)VideoList.SelectedItem);

                OpenInBrowser(playobj.URL);
            }
        }
    }
}
