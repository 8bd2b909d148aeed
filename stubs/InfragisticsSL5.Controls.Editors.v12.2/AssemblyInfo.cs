// Stand-in for the editors assembly's XAML namespace mapping and the place of its default templates.
using System.Windows;
using System.Windows.Markup;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Editors")]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Editors.Primitives")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("InfragisticsSL5.Controls.Editors.v12.2.Tests")]
