/*
 * Extends IFlowItem with a move by integer X and Y deltas and a zoom by a double scale factor.
 */
using Infragistics.Prototypes.Documents.Views.ToolBars.States;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    public interface INavigationFlowItem : IFlowItem
    {
        void Translate(int deltaX, int deltaY);

        void Zoom(double scale);
    }
}
