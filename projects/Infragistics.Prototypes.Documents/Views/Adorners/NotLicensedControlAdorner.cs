/*
 * Draws a border around one model element in the adorner layer, with a delete button beside it,
 * and removes that element when the button is clicked. OnApplyTemplate must run before
 * UpdateRelativeProperties, because the latter resizes the template's rectangle and moves its
 * button. UpdateRelativeProperties maps the element's model-view bounds into the adorner layer and
 * shows the adorner, and ElementUnloaded collapses it again. Deleting runs inside one transaction
 * and also removes the parent group when the deletion leaves that group empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Models.Data;
using ActiveModel = Infragistics.Prototypes.Model.Views.Control;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using System.ComponentModel;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public class NotLicensedControlAdorner : BaseControlAdorner
    {
        /// <summary>
        /// Border width on each side, so the outer rectangle is 2 * 3 = 6 units wider and taller
        /// than the adorned bounds.
        /// </summary>
        private const int RectangleThickness = 3;
        private readonly ViewDesignerServices _services;
        private Rectangle _fixedOuterBorderRectangle;
        private Button _deleteButton;
        
        public NotLicensedControlAdorner(IReusableAdornerProvider adornerProvider, ViewDesignerServices services) : base(adornerProvider, false)
        {
            _services = services;
            SetZIndex(Documents.Adorners.AdornerIndex.Foreground);
        }

        #region Apply template

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Both parts must exist in the template under these names and with these types; a part
            // of another type makes the cast throw.
            _fixedOuterBorderRectangle = (Rectangle)GetTemplateChild("FixedOuterBorder");
            _deleteButton = (Button)GetTemplateChild("DeleteButton");
            _deleteButton.Click += OnDeleteClick;
        }
        
        #endregion Apply template

        public override void ElementUnloaded(DataObject model, FrameworkElement visual)
        {
            base.ElementUnloaded(model, visual);
            // Stays collapsed until UpdateRelativeProperties runs again with non-empty bounds.
            Visibility = Visibility.Collapsed;
        }
        
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            // Get the bounds of the adorned element.
            Rect modelViewBounds = Services.Tree.GetBounds(AdornedModel);

            // Empty bounds leave position, size and visibility untouched, so an adorner collapsed
            // by ElementUnloaded stays hidden.
            if (modelViewBounds.IsEmpty)
                return;

            // Get our current bounds in the adorner layer coordinate system.
            Rect oldAdornerLayerBounds = GetAdornerBounds();

            // Transform bounds in model-view coordinate system to our adorner layer. 
            Rect newAdornerLayerBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(modelViewBounds);

            // If the transformed bounds are different than our current bounds, then move/resize.
            if (newAdornerLayerBounds != oldAdornerLayerBounds)
            {
                Canvas.SetLeft(this, newAdornerLayerBounds.X);
                Canvas.SetTop(this, newAdornerLayerBounds.Y);

                Width = newAdornerLayerBounds.Width;
                Height = newAdornerLayerBounds.Height;

                // Example: a 100 x 40 adorned area gives a 106 x 46 rectangle, and the button goes
                // to left 106, just past the border's right edge.
                _fixedOuterBorderRectangle.Width = Width + (2*RectangleThickness);
                _fixedOuterBorderRectangle.Height = Height + (2*RectangleThickness);

                _deleteButton.Visibility = Visibility.Visible;
                Canvas.SetLeft(_deleteButton, newAdornerLayerBounds.Width + (2*RectangleThickness));
            }
            // Runs even when the bounds did not change, so a collapsed adorner becomes visible
            // again.
            Visibility = Visibility.Visible;
        }

        private void OnDeleteClick(object sender, RoutedEventArgs e)
        {
            _services.ExecuteInsideTransaction("Delete", () =>
            {
                ActiveModel controlToDelete = AdornedModel as ActiveModel;
                // The parent is read before the control is removed, so the emptiness check below
                // refers to the group the control was in.
                Model.Views.Group parentGroup = controlToDelete.ParentControl as Model.Views.Group;

                _services.RemoveChild(AdornedModel);

                // Take care of the parent group if any
                if (parentGroup != null && parentGroup.Children.Count == 0)
                {
                    // A group left with no children is removed inside the same transaction as the
                    // control.
                    _services.RemoveChild(parentGroup);
                }
            });
        }
    }

}
