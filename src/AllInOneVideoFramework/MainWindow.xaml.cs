/*
 * Runs the main search window, where each search gets its own closeable tab. One VideoDataSource
 * is created at startup and shared by the fixed "ALL" tab and every search tab. A search reuses
 * the open tab for the same trimmed, lowercased keyword, and otherwise adds a tab and records it
 * under that key. Closing a tab raises CloseTabEvent, which bubbles up to this window; the handler
 * drops the tab from the dictionary and from its TabControl so that the keyword can be searched
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

using System.Web;

namespace AllInOneVideoFramework
{   
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Maps each trimmed, lowercased keyword to its open search tab. The "ALL" tab is never
        /// added.
        /// </summary>
        Dictionary<string, CloseableTabItem> tabs = new Dictionary<string, CloseableTabItem>();

        VideoDataSource vs = null; 

        public MainWindow()
        {
            InitializeComponent();

            vs = new VideoDataSource();
            // A download failure is kept on the source rather than thrown, so the constructor goes
            // on and the tabs still get built.
            if (vs.DownloadError != null)
            {
                // Shown once the window is up, so that the closing splash screen does not take it along.
                Loaded += delegate { MessageBox.Show(this, "The video lists could not be downloaded: " + vs.DownloadError.Message, Title); };
            }
            
            TabItemAll.Content = new SearchResult(TabItemAll,vs,"ALL");
            // Registered on the window so that the close request from any CloseableTabItem reaches
            // this one handler as it bubbles up.
            this.AddHandler(CloseableTabItem.CloseTabEvent, new RoutedEventHandler(CloseTab));

            textsearch.Focus();            
        }

        private void CloseTab(object source, RoutedEventArgs args)
        {
            if (args.Source is TabItem)
            {
                TabItem tabItem = args.Source as TabItem;
                if (tabItem != null)
                {
                    TabControl tabControl = tabItem.Parent as TabControl;
                    if (tabControl != null)
                    {
                        // The tab does not know its own key, so the key is found by matching the
                        // value.
                        tabs.Remove(tabs.Where(p => p.Value == tabItem).First().Key);
                        tabControl.Items.Remove(tabItem);
                    }
                }
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(e.Uri.AbsoluteUri);
        }

        private void buttonsearch_Click(object sender, RoutedEventArgs e)
        {
            string keyword = textsearch.Text.Trim();
            // Only the dictionary key is lowercased, and the search itself gets the original case.
            // For example, "Cats" opens a tab, and a later "cats" just focuses that same tab.
            string keywordlowercase = textsearch.Text.ToLowerInvariant().Trim();

            if (!string.IsNullOrEmpty(keyword))
            {
                Boolean tabexist = false;
                CloseableTabItem tabItem = null;

                if (tabs.ContainsKey(keywordlowercase))
                {
                    tabexist = true;
                    tabItem = tabs[keywordlowercase];
                }

                if (tabexist == false)
                {                    
                    tabItem = new CloseableTabItem();
                    // Placeholder until SearchResult replaces it with the model's header.
                    tabItem.Header = "Loading...";

                    SearchResult searchresult = new SearchResult(tabItem, vs, keyword);                    
                    tabItem.Content = searchresult;                    

                    TabContainer.Items.Add(tabItem);
                    tabs.Add(keywordlowercase, tabItem);                    
                }

                // Focusing a TabItem selects it, which brings a reused tab to the front.
                tabItem.Focus();
                
                textsearch.Text = "";
                textsearch.Focus();
            }
            else
            {
                // Whitespace-only input trims to empty, so it is just cleared and no tab opens.
                textsearch.Text = "";
                textsearch.Focus();            
            }
        }
    }
}
