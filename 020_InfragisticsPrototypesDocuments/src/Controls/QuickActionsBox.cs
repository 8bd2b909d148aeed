using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Controls
{
    /// <summary>
    /// The box of quick actions a designer shows over its surface. One per designer container;
    /// the designer control hands it the services and places it in its QuickActionsBoxContainer.
    /// </summary>
    public class QuickActionsBox : ContentControl
    {
        public DesignerServices Services { get; private set; }

        // Whether the zoom slider, zoom-to-fit and normal-zoom actions show (the flow designer hides them).
        public bool ZoomSliderVisible { get; set; } = true;
        public bool ZoomFitVisible { get; set; } = true;
        public bool ZoomNormalVisible { get; set; } = true;

        public void Initialize(DesignerServices services)
        {
            Services = services;
        }
    }
}
