/*
 * Runs the main search window: each non-empty search opens or refocuses a closeable tab holding a
 * SearchResult, and every tab is built on one shared video data source. Open tabs are tracked by
 * their lowercased search text, and a routed close event removes both the tab and its entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Diagnostics;
using AllInOneVideoFramework;

namespace VideoBrowser
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {

        /// <summary>
        /// Maps lowercased, trimmed search text to its open tab; an entry must be removed when its
        /// tab closes so that the term can later open a fresh tab.
        /// </summary>
        Dictionary<string, CloseableTabItem> tabs = new Dictionary<string, CloseableTabItem>();
        /// <summary>
        /// One data source shared by the permanent ALL tab and by every search tab.
        /// </summary>
        VideoSource.VideoDataSource vs = new VideoSource.VideoDataSource();


        #region Handle tab closure event

        /// <summary>  
        /// Tab is closed  
        /// </summary>  
        private void CloseTab(object source, RoutedEventArgs args) 
        { 
            // Simply delete the founded tab item based on its tabItem.   

            var tabItem = args.Source as TabItem; 
            if (tabItem != null) 
            { 
                var tabControl = tabItem.Parent as TabControl; 
                if (tabControl != null) 
                { 
                    // The dictionary is keyed by search text, so the entry is found through its
                    // tab value instead.
                    tabs.Remove(tabs.Where(p => p.Value == tabItem).First().Key);

                    tabControl.Items.Remove(tabItem); 
                } 
            } 
        } 

        #endregion
        public MainWindow()
        {
            InitializeComponent();

            TabItemAll.Content = new SearchResult(TabItemAll, "ALL", vs);
            // Close events bubble up from any CloseableTabItem, so one handler on the window
            // serves all tabs.
            this.AddHandler(CloseableTabItem.CloseTabEvent, new RoutedEventHandler(this.CloseTab));
            textsearch.Focus();
        }

        #region Click on "Search"
        
        private void buttonsearch_Click(object sender, RoutedEventArgs e)
        {

            string keyword = textsearch.Text.Trim();
            // keyword keeps its case for the query and the header, while searchname is the dedup
            // key: " Cats" and "cats " both give "cats" and reuse one tab.
            string searchname = textsearch.Text.ToLowerInvariant().Trim();
            
            //Search name is required, empty search is not acceptable.


            if (!(string.IsNullOrEmpty(keyword)))
            {
                //check if search name already exists, if so, directly open the tab
                bool tabOpened = false;
                CloseableTabItem tab=null;
                if (tabs.ContainsKey(searchname))
                {
                    tabOpened = true;
                    tab = tabs[searchname];
                }

                if (!(tabOpened)) //Tab is not opened
                {
                    tab = new CloseableTabItem();
                    // Placeholder only, because the SearchResult constructor runs its query at
                    // once and overwrites this header with the result count.
                    tab.Header = "Loading...";
                    SearchResult sr = new SearchResult(tab, keyword, vs);
                    tab.Content = sr;
                    TabContainer.Items.Add(tab);
                    tabs.Add(searchname, tab);

                }

                tab.Focus();
                textsearch.Text = "";
                textsearch.Focus();
             

                
            }
            else
            {
                
                textsearch.Text = "";
                textsearch.Focus();
            }

            

        }

        #endregion


        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.AbsoluteUri);
        }


    }
}
