using System;
using System.Windows.Input;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Toolbox services. Keeps track events that are useful for all controllers that do something with the toolbox.
    /// </summary>
    public class ToolboxServices
    {
        #region ToolboxServices

        /// <summary>
        /// Raises DragItem with the mouse arguments and the view under the pointer. Does nothing
        /// when there are no subscribers.
        /// </summary>
        public void RaiseDragItemEvent(MouseEventArgs args, View view)
        {
            if (DragItem != null)
            {
                DragItem(this, new PositionEventArgs
                {

                    MouseEventArgs = args,
                    CurrentView = view
                });
            }
        }

        /// <summary>
        /// Raises the drop item event.
        /// </summary>
        /// <param name="args">The mouse event arguments.</param>
        /// <param name="view">The current view.</param>
        public void RaiseDropItemEvent(MouseEventArgs args, View view)
        {
            if (DropItem != null)
            {
                DropItem(this, new PositionEventArgs
                                   {

                                       MouseEventArgs = args,
                                       CurrentView = view
                                   });
            }
        }

        /// <summary>
        /// Canceled drags carry only the view. MouseEventArgs stays null, so handlers shared with
        /// DragItem or DropItem need to check it.
        /// </summary>
        public void RaiseDragCanceledEvent(View view)
        {
            if (DragCanceled != null)
            {
                DragCanceled(this, new PositionEventArgs { CurrentView = view });
            }
        }

        #endregion

        public event EventHandler<PositionEventArgs> DragItem;

        public event EventHandler<PositionEventArgs> DropItem;

        public event EventHandler<PositionEventArgs> DragCanceled;
    }

    /// <summary>
    /// Position event args. Keeps track of where the mouse is and of the
    /// current view. 
    /// </summary>
    public class PositionEventArgs : EventArgs
    {
        /// <summary>
        /// Null for DragCanceled events.
        /// </summary>
        public MouseEventArgs MouseEventArgs { get; set; }

        /// <summary>
        /// Gets or sets the current view.
        /// </summary>
        public View CurrentView { get; set; }
    }
}
