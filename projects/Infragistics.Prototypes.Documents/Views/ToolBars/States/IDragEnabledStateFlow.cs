/*
 * Describes a state flow that reports whether a drag is in progress, holds the dragged state,
 * exposes a drop command and can relayout.
 */
using Infragistics.Prototypes.Extensions.Commands;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public interface IDragEnabledStateFlow
    {
        bool IsDragging { get; }

        StateViewModel DraggedState { get; set; }

        DelegateCommand<StateViewModel> DropOver { get; set; }

        void Relayout();
    }
}
