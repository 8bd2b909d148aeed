using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.ToolBars
{
    /// <summary>
    /// The items control that lists a toolbox's widgets (ScreenPartsToolbox.xaml's
    /// ScreenPartWidgetContainer, filled through ItemsSource); the widgets themselves start the
    /// drag onto the surface.
    /// </summary>
    public class DraggingPanel : ItemsControl
    {
    }
}
