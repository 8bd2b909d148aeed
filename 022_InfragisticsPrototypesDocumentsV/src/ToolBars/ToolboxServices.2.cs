/*
 * Relays toolbox drag, drop and drag-cancel notifications. Each Raise method wraps its arguments
 * in a PositionEventArgs and fires the matching event, and does nothing when no handler is
 * attached.
 */
using System;
using System.Windows.Input;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class ToolboxServices
    {   
        public void RaiseDragItemEvent(MouseEventArgs args, View view)
        {
            if(DragItem != null)
                    DragItem(this, new PositionEventArgs { MouseEventArgs = args, CurrentView = view });

        }

        public void RaiseDropItemEvent(MouseEventArgs args, View view)
        {
            if (DropItem != null)
                DropItem(this, new PositionEventArgs { MouseEventArgs = args, CurrentView = view });
        }

        public void RaiseDragCanceledEvent(View view)
        {
            // A cancel has no mouse data, so MouseEventArgs is left null in these arguments.
            if (DragCanceled != null)
                DragCanceled(this, new PositionEventArgs { CurrentView = view });
        }

        public event EventHandler<PositionEventArgs> DragItem;
        public event EventHandler<PositionEventArgs> DropItem;
        public event EventHandler<PositionEventArgs> DragCanceled;
    }
}
