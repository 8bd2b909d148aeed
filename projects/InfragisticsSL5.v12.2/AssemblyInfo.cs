using System.Windows;

// The controls' default templates are in themes/generic.xaml of this assembly (WPF looks there only when told).
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
