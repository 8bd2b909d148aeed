using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

// The pages that show the viewer name it in the controls' XAML namespace.
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Reports")]

// The engine's tests drive the viewer's remote engine.
[assembly: InternalsVisibleTo("Infragistics.Reports.Engine.Tests")]

// The controls' default templates are in themes/generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
