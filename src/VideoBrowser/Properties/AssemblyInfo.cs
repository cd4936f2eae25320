using System.Windows;

// CloseableTabItem's default style lies in Themes/Generic.xaml, linked into this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
