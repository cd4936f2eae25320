/*
 * Defines a tab item whose template may provide a close button; clicking that button raises a
 * bubbling CloseTab routed event from the tab, so a handler on the tab or any ancestor can react,
 * for example by removing it.
 */
using System.Windows;
using System.Windows.Controls;
namespace AllInOneVideoFramework
{
    public class CloseableTabItem : TabItem
    {
        //create routed event CloseTab
        public static readonly RoutedEvent CloseTabEvent = EventManager.RegisterRoutedEvent(
            "CloseTab", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CloseableTabItem));

        public event RoutedEventHandler CloseTab
        {
            add { AddHandler(CloseTabEvent, value); }
            remove { RemoveHandler(CloseTabEvent, value); }
        }

        static CloseableTabItem()
        {
            // Makes style lookup use the style keyed by CloseableTabItem rather than the one for
            // TabItem.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CloseableTabItem),
                new FrameworkPropertyMetadata(typeof(CloseableTabItem)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The button is optional, so a template without a Button named PART_Close gives a tab
            // that never raises CloseTab.
            if (GetTemplateChild("PART_Close") is Button closeButton)
                closeButton.Click += closeButton_Click;
        }

        void closeButton_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(CloseTabEvent, this));
        }
    }
}
