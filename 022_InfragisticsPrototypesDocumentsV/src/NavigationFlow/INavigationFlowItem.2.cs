/*
 * Defines a flow item that can also be moved by an integer offset and scaled.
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
