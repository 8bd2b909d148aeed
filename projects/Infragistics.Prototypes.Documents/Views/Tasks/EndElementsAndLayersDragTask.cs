namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    using System;
    using Infragistics.Designers.Input;
    using InfTools = Infragistics.Designers.Tools;
    using Infragistics.Prototypes.Documents.Tasks;
    using Infragistics.Designers.Tools;

    /// <summary>
    /// EndElementsAndLayersDragTask contains the task needed for ending drag of Elements and Layers
    /// </summary>
    public class EndElementsAndLayersDragTask : BaseTask
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EndElementsAndLayersDragTask"/> class.
        /// </summary>
        public EndElementsAndLayersDragTask()
        {
            SubscribeAndActivate(BaseTask.EscapeKeyInput, this.OnEndDrag);
        }

        /// <summary>
        /// Event to be triggered when Escape key is pressed
        /// </summary>
        public event EventHandler EndDrag;

        private void OnEndDrag(object sender, InfTools.ExecutedToolEventArgs e)
        {
            // With no subscribers, Escape is left unhandled for other tasks.
            if (this.EndDrag == null)
                return;

            this.EndDrag(this, e);
            var gestureData = (GestureData)e.Parameter;
            // Escape is marked handled only after EndDrag has been raised.
            gestureData.Handled = true;
        }
    }
}
