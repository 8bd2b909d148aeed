/*
 * Contract exposing one read-only DependencyObject through Element, nothing more.
 */
using System.Windows;

namespace Infragistics.Prototypes
{
    public interface IDeferredRenderingElement
    {
        DependencyObject Element { get; }
    }
}
