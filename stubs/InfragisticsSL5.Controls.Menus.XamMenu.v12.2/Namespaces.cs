// Stand-in for the menu assembly's namespaces that the code imports without using a type of them.
namespace InfragisticsSL5.Controls.Menus.XamMenu
{
	internal static class NamespaceMarker
	{
	}
}

namespace Infragistics.Controls.Menus.Primitives
{
	internal static class NamespaceMarker
	{
	}
}
