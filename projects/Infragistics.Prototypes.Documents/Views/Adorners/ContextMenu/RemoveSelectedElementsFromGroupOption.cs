using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu
{
    /// <summary>
    /// The option of the control property editor that takes the selected elements out of their group.
    /// </summary>
    public class RemoveSelectedElementsFromGroupOption : ContentControl
    {
    }
}
