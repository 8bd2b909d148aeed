using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// The panel inside a ScrollableContainer's template ("Container" part) that lays out, offsets and clips the children.
    /// </summary>
    public interface IContainerControl
    {
        Layout Layout { get; set; }
        UIElementCollection Children { get; }
        int HorizontalOffset { get; set; }
        int VerticalOffset { get; set; }
        bool ClipToContainer { get; set; }
        GeneralTransform TransformToVisual(UIElement d);
    }
}
