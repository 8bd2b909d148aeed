// Stands in for the Blend SDK's Microsoft.Expression.Interactivity.Core.ExtendedVisualStateManager (visual states set on any element).
using System.Windows;

namespace Microsoft.Expression.Interactivity.Core
{
    public class ExtendedVisualStateManager : VisualStateManager
    {
        /// <summary>Moves an element (not only a templated control) to a state of its own visual state groups.</summary>
        public static new bool GoToElementState(FrameworkElement root, string stateName, bool useTransitions)
        {
            return VisualStateManager.GoToElementState(root, stateName, useTransitions);
        }
    }
}

// The Blend SDK namespaces that the code imports though it calls nothing in them: a using needs the namespace to exist.
namespace Microsoft.Expression.Interactivity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Expression.Interactivity.Layout
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Expression.Drawing.Core
{
    internal static class NamespaceMarker
    {
    }
}
