/*
 * Selection-change arguments raised as Selector.SelectionChangedEvent. Alongside the removed and
 * added items, they carry the full list of currently selected nodes as supplied by the caller.
 */
#region Using directives

using System.Collections;
using System.Windows.Controls;

#endregion

namespace Infragistics.Prototypes.Shell.Controls.TreeListBox
{
  public class TreeListBoxSelectionChangedEventArgs : SelectionChangedEventArgs
  {
    private readonly IList _currentSelectedNodes;

    #region Constructors

    public TreeListBoxSelectionChangedEventArgs(IList removedItems, IList addedItems, IList currentSelectedNodes) : base(System.Windows.Controls.Primitives.Selector.SelectionChangedEvent, removedItems, addedItems)
    {
      _currentSelectedNodes = currentSelectedNodes;
    }
    #endregion

    #region Properties

    public IList CurrentSelectedNodes
    {
      get { return _currentSelectedNodes; }
    }

    #endregion
  }
}
