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

// The dock manager's namespaces (its part, 008, is built by no project), which binding files import without using a type of them.
namespace Infragistics.Controls.Layouts.Primitives
{
	internal static class NamespaceMarker
	{
	}
}
