using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// The container of one first-level item (a group, with its controls below it) of a
    /// hierarchical list such as the screen parts toolbox, which finds the groups by this type to
    /// show or hide them while filtering.
    /// </summary>
    public class HierarchicalListFirstLevelItem : ContentControl
    {
    }
}
