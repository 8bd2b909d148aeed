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

        public void Initialize(DesignerServices services)
        {
            Services = services;
        }
    }
}
