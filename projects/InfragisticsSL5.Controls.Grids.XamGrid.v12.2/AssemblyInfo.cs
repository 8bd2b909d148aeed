// Stand-in for the grid assembly's XAML namespace mapping and its own resource namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Grids")]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Grids.Primitives")]

namespace InfragisticsSL5.Controls.Grids.XamGrid
{
	internal static class AssemblyMarker
	{
	}
}

// The grid's namespaces that the code imports without using a type of them.
namespace Infragistics.Controls.Grids.AutoGeneration
{
	internal static class NamespaceMarker
	{
	}
}

namespace Infragistics.Controls.Grids.CellTemplates
{
	internal static class NamespaceMarker
	{
	}
}

namespace Infragistics.Controls.Grids.Validation
{
	internal static class NamespaceMarker
	{
	}
}
