/*
 * Shows an animated highlight over one adorned element and reports when that animation finishes.
 * UpdateRelativeProperties keeps the adorner's Canvas position and the Highlight element's size
 * matched to the adorned visual's bounds in the adorner layer. When the DisplayAdorner storyboard
 * completes, the HighlightEnded event is raised. The event's add and remove accessors replace the
 * backing delegate without a lock. HighlightContainerAdornerProvider starts the storyboard and
 * listens for its end.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class HighlightContainerAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// Backing delegate for HighlightEnded. It is only replaced by the compare-exchange loops
        /// below, and it is copied to a local before it is invoked.
        /// </summary>
        private EventHandler _highlightEnded;

        public HighlightContainerAdorner(HighlightContainerAdornerProvider provider)
            : base(provider, false)
        {
            this.InitializeComponent();

            // Hooked once per instance, so a reused adorner reports every later completion of the
            // storyboard as well.
            this.DisplayAdorner.Completed += new EventHandler(this.DisplayAdornerCompleted);
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            // The adorned visual's full local rectangle, mapped into adorner-layer coordinates.
            Rect currentBounds = this.Services.LayerServices.ElementToAdornerTransformation(this.AdornedVisual).TransformBounds(new Rect(0, 0, this.AdornedVisual.ActualWidth, this.AdornedVisual.ActualHeight));
            Rect oldBounds = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), Width, Height);

            // Equal bounds skip the repositioning and the NotifyBoundsChanged call, so listeners
            // hear only of real moves or resizes.
            if (currentBounds == oldBounds)
            {
                return;
            }

            Canvas.SetLeft(this, currentBounds.X);
            Canvas.SetTop(this, currentBounds.Y);

            this.Highlight.Width = currentBounds.Width;
            this.Highlight.Height = currentBounds.Height;

            this.NotifyBoundsChanged(oldBounds, currentBounds);
        }

        private void DisplayAdornerCompleted(object sender, EventArgs e)
        {
            // Local copy, so a concurrent removal cannot null the field between the check and the
            // call.
            EventHandler handler = this._highlightEnded;

            if (handler != null)
            {
                handler(this, null);
            }
        }

        public event EventHandler HighlightEnded
        {
            add
            {
                EventHandler trackedHandler;
                EventHandler eventHandler = this._highlightEnded;

                // Lock-free add: combine the handler with the value just read, and store the
                // result only if the field still holds that value. If another thread changed the
                // field meanwhile, CompareExchange returns the newer delegate and the loop retries
                // with it.
                do
                {
                    trackedHandler = eventHandler;
                    EventHandler combinedHandler = (EventHandler)Delegate.Combine(
                        trackedHandler,
                        value);

                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(
                        ref this._highlightEnded,
                        combinedHandler,
                        trackedHandler);
                }
                while (eventHandler != trackedHandler);
            }

            remove
            {
                EventHandler trackedHandler;
                EventHandler eventHandler = this._highlightEnded;

                // Same retry loop as add, but built with Delegate.Remove; removing a handler that
                // was never subscribed leaves the delegate as it was.
                do
                {
                    trackedHandler = eventHandler;
                    EventHandler combinedHandler = (EventHandler)Delegate.Remove(
                        trackedHandler,
                        value);

                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(
                        ref this._highlightEnded,
                        combinedHandler,
                        trackedHandler);
                }
                while (eventHandler != trackedHandler);
            }
        }
    }
}
