/*
 * Ends an elements-and-layers drag on Escape by forwarding the key press as the EndDrag event,
 * marking the gesture handled only when a subscriber exists, so an unobserved Escape stays
 * unhandled.
 */
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Tasks;
using System;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    public class EndElementsAndLayersDragTask : BaseTask
    {
        public EndElementsAndLayersDragTask()
        {
            SubscribeAndActivate(EscapeKeyInput, OnEndDrag);
        }

        private void OnEndDrag(object sender, ExecutedToolEventArgs e)
        {
            if (EndDrag != null)
            {
                EndDrag(this, e);
                var gestureData = (GestureData)e.Parameter;
                gestureData.Handled = true;
            }
        }

        public event EventHandler EndDrag;
    }
}
