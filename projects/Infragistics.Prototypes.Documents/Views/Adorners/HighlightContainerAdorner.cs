/*
 * Briefly flashes a highlight over the adorned visuals of a given set of model objects.
 * ActivateDisplayAndDeactivate first activates the policy for the set. It then walks the
 * provider's active adorners and, for each one whose model is in the set, subscribes to
 * HighlightEnded and starts the DisplayAdorner storyboard. When that storyboard completes, the
 * adorner raises HighlightEnded. The provider then deactivates the policy for that adorner's model
 * alone and drops its subscription. UpdateRelativeProperties keeps each highlight sized and placed
 * over its visual in adorner-layer coordinates.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Extensions;
using System.Collections.Generic;
using Infragistics.Designers;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class HighlightContainerAdorner : BaseUserControlAdorner
    {
        public HighlightContainerAdorner(HighlightContainerAdornerProvider provider)
            : base(provider, false)
        {
            // Completed is hooked here once per adorner. The provider later begins this same
            // storyboard instance, so every completed run ends in a HighlightEnded.
            InitializeComponent();
            ((System.Windows.Media.Animation.Storyboard)Resources["DisplayAdorner"]).Completed += DisplayAdornerCompleted;
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            var viewBounds = Services.LayerServices.ElementToAdornerTransformation(AdornedVisual)
                            .TransformBounds(new Rect(0, 0, AdornedVisual.ActualWidth, AdornedVisual.ActualHeight));
            // The previous bounds are read back from the adorner's own canvas position and size.
            // When they equal the new bounds, nothing is moved and no notification is raised.
            var bounds = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), Width, Height);

            if (viewBounds == bounds)
                return;
            
            Canvas.SetLeft(this, viewBounds.X);
            Canvas.SetTop(this, viewBounds.Y);
            // The Highlight element takes the size of the visual's full actual bounds after they
            // are transformed into the adorner layer.
            Highlight.Width = viewBounds.Width;
            Highlight.Height = viewBounds.Height;

            NotifyBoundsChanged(bounds, viewBounds);
        }

        private void DisplayAdornerCompleted(object sender, EventArgs e)
        {
            // Copying the handler to a local first means the null check and the call see the same
            // delegate. The event is raised with null event arguments.
            var highlightEnded = HighlightEnded;
            if (highlightEnded != null)
                highlightEnded(this, null);
        }

        public event EventHandler HighlightEnded;
    }

    [UsesItemPolicy(typeof(HighlightContainerAdornerPolicy))]
    public class HighlightContainerAdornerProvider : ReusableAdornerProvider<HighlightContainerAdorner>
    {
        /// <summary>
        /// The same policy instance is activated for a whole set and deactivated one model at a
        /// time as each animation ends.
        /// </summary>
        private readonly HighlightContainerAdornerPolicy _policy;

        public HighlightContainerAdornerProvider(DesignerServices designerServices, HighlightContainerAdornerPolicy policy)
            : base(designerServices, 5)
        {
            _policy = policy;
        }

        public void ActivateDisplayAndDeactivate(IEnumerable<DataObject> objs)
        {
            // The HashSet drops duplicate objects and gives a quick Contains check for each
            // adorner. An empty input still calls Activate, but no adorner is animated.
            var objSet = new HashSet<DataObject>(objs);
            _policy.Activate(objSet);
            foreach (HighlightContainerAdorner adorner in ActiveAdorners.OfType<HighlightContainerAdorner>())
            {
                if (!objSet.Contains(adorner.AdornedModel))
                    continue;
                adorner.HighlightEnded += AdornerHighlightEnded;
                ((System.Windows.Media.Animation.Storyboard)adorner.Resources["DisplayAdorner"]).Begin();
            }
        }

        protected override HighlightContainerAdorner CreatePooledAdorner()
        {
            return new HighlightContainerAdorner(this);
        }

        private void AdornerHighlightEnded(object sender, EventArgs e)
        {
            var adorner = (HighlightContainerAdorner)sender;
            // Only the finished adorner's model is deactivated, so the other models in the set
            // stay active until their own animations complete.
            _policy.Deactivate(adorner.AdornedModel);
            adorner.HighlightEnded -= AdornerHighlightEnded;
        }
    }
}
