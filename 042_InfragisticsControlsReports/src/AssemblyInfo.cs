using System.Windows;
using System.Windows.Markup;

// The pages that show the viewer name it in the controls' XAML namespace.
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Reports")]

// The controls' default templates are in themes/generic.xaml. (Mono aborts on a friend assembly's check of this
// attribute, whose type it lacks: the engine's tests reach only this assembly's public members.)
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
