/*
 * Shows the margin of a control that sits in a Bootstrap column, or of a column itself, as a
 * rectangle grown by the margin on each side. The rectangle is clipped by a PaddingClipBehavior
 * that uses the margin as its padding. When the margin changes, the FadeOut storyboard plays at
 * once. If an undo transaction or interactive operation is running, the rectangle instead stays
 * fully opaque and fades when that transaction or operation ends. The end-event subscriptions live
 * from OnAdornerCreated to OnAdornerDisposed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Extensions.Behaviors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Thickness = System.Windows.Thickness;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    public class MarginAdorner : BaseControlAdorner
    {
        private readonly PaddingClipBehavior _clip;
        /// <summary>
        /// The last margin shown, compared on each update to detect a change.
        /// </summary>
        private Thickness _margin;
        private Rectangle _rectangle;
        private Storyboard _fadeOut;

        public MarginAdorner(DesignerServices services) : base(services, false)
        {
            _clip = new PaddingClipBehavior();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _rectangle = GetTemplateChild("Rectangle") as Rectangle;
            // Detaching first stops a reapplied template from leaving the clip on an earlier
            // rectangle.
            _clip.Detach();
            _clip.Attach(_rectangle);

            var control = GetTemplateChild("LayoutRoot") as FrameworkElement;
            // The template must have a LayoutRoot element holding a FadeOut storyboard resource.
            _fadeOut = control.Resources["FadeOut"] as Storyboard;
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            // The adorner shows only for a Column or a control whose parent control is a Column,
            // and only while the visual is visible.
            if ((!IsInsideColumn() && !(model is Column)) || !visual.IsVisible())
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            var margin = BootstrapContainer.GetMargin(AdornedModel);
            // A margin that is zero on all four sides collapses the adorner.
            if (margin == default(Thickness))
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            var controlBounds = Services.Tree.GetBounds(AdornedModel);
            if (controlBounds.IsEmpty)
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            Visibility = Visibility.Visible;

            var adornerBounds = GetAdornerBounds();
            var transformation = Services.LayerServices.ModelViewToAdornerLayerTransformation;
            var rectangle = transformation.TransformBounds(controlBounds);

            if (rectangle != adornerBounds)
            {
                var multiplier = Services.ViewportServices.Zoom / 100;
                // Example: with a multiplier of 2, left margin 10 and control left 100, the
                // rectangle starts at 80; with width 200 and margins 10+10 it becomes 240 wide.
                Canvas.SetLeft(_rectangle, rectangle.Left - margin.Left * multiplier);
                Canvas.SetTop(_rectangle, rectangle.Top - margin.Top * multiplier);
                _rectangle.Width = rectangle.Width + (margin.Left + margin.Right) * multiplier;
                _rectangle.Height = rectangle.Height + (margin.Top + margin.Bottom) * multiplier;

                _clip.Padding = margin.ToNative();
                _clip.Multiplier = multiplier;
                _clip.Refresh();
            }

            if (_margin != margin)
            {
                _margin = margin;

                // While a transaction or interactive operation is running, the fade waits for its
                // end event.
                if (!Services.UndoRedoServices.IsTransactionInProgress && !Services.InteractiveOperationsServices.OperationInProgress)
                {
                    Play(true);
                }
                else
                {
                    // Holding opacity at 1 is what lets the unforced Play from the end handlers
                    // start the fade later.
                    _rectangle.Opacity = 1;
                }
            }
        }

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();

            Services.UndoRedoServices.Ended += UndoRedoServicesEnded;
            Services.InteractiveOperationsServices.OperationEnded += InteractiveOperationsServicesOperationEnded;
        }

        protected override void OnAdornerDisposed()
        {
            Services.UndoRedoServices.Ended -= UndoRedoServicesEnded;
            Services.InteractiveOperationsServices.OperationEnded -= InteractiveOperationsServicesOperationEnded;

            base.OnAdornerDisposed();
        }

        private void Play(bool forced = false)
        {
            // Play can run before the template is applied, when there is no rectangle yet.
            if (_rectangle == null)
            {
                return;
            }

            // Unforced calls fade only when Opacity reads exactly 1, so end events do not restart
            // a fade that is already under way.
            if (forced || _rectangle.Opacity == 1)
            {
                // WPF resolves the storyboard's target name only from a containing element.
                _fadeOut.Begin(_rectangle);
            }
        }

        /// <summary>
        /// Any interactive operation ending triggers an unforced Play, including operations on
        /// other controls.
        /// </summary>
        private void InteractiveOperationsServicesOperationEnded(object sender, System.EventArgs e)
        {
            Play();
        }

        private void UndoRedoServicesEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            Play();
        }

        /// <summary>
        /// True when the adorned model is a Control whose direct parent control is a Column.
        /// </summary>
        private bool IsInsideColumn()
        {
            var control = AdornedModel as Infragistics.Prototypes.Model.Views.Control;
            return control != null && control.ParentControl is Column;
        }
    }
}
