// Stand-in for the editors assembly's XAML namespace mapping.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Editors")]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Editors.Primitives")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("InfragisticsSL5.Controls.Editors.v12.2.Tests")]
