/*
 * Starts the WPF application from its own entry point, showing a splash image before the App is
 * built, its XAML loaded and its message loop run.
 */
using System;
using System.Windows;

namespace AllInOneVideoFramework {
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application {
        [STAThreadAttribute()]
        public static void Main() {
            //show splash screen
            SplashScreen ss = new SplashScreen("images/yfoldermusic128.jpg");
            // Passing true lets the splash screen close itself once the application has loaded.
            ss.Show(true);

            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
