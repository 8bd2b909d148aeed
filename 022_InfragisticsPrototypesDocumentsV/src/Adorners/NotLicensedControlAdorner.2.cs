/*
 * Draws a border around one model element and shows a delete button beside it. The adorner sizes
 * and positions itself from the element's bounds in the model tree, after mapping them into
 * adorner-layer coordinates. Clicking delete removes the element inside a transaction, and also
 * removes its parent group if that group is left with no children. UpdateRelativeProperties writes
 * to the template parts, so OnApplyTemplate must have run first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public class NotLicensedControlAdorner : BaseControlAdorner
    {
        /// <summary>
        /// Margin in pixels on each side of the element, so the outer rectangle grows by twice this
        /// value; for example, a 100×40 adorner gets a 106×46 rectangle.
        /// </summary>
        private const int RectangleThickness = 3;
        private readonly ViewDesignerServices _services;
        private Rectangle _fixedOuterBorderRectangle;
        private Button _deleteButton;

        public NotLicensedControlAdorner(IReusableAdornerProvider adornerProvider, ViewDesignerServices services)
            : base(adornerProvider, false)
        {
            _services = services;
            SetZIndex(AdornerIndex.ConnectableSource);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Both template parts are cast directly and kept for the adorner's lifetime, because
            // UpdateRelativeProperties and the click handler use them.
            _fixedOuterBorderRectangle = (Rectangle)GetTemplateChild("FixedOuterBorder");
            _deleteButton = (Button)GetTemplateChild("DeleteButton");
            _deleteButton.Click += OnDeleteClick;
        }

        public override void ElementUnloaded(Infragistics.Models.Data.DataObject model, FrameworkElement visual)
        {
            base.ElementUnloaded(model, visual);
            // The adorner is hidden when its element unloads; the next UpdateRelativeProperties
            // call that gets non-empty bounds shows it again.
            Visibility = Visibility.Collapsed;
        }

		public override void UpdateRelativeProperties(Infragistics.Models.Data.DataObject model, FrameworkElement visual)
		{
			var controlBounds = Services.Tree.GetBounds(AdornedModel);
			// Empty bounds return early, leaving position, size and visibility as they were.
			if (controlBounds.IsEmpty) return;

			var lastBounds = GetAdornerBounds();
			var bounds = Services.LayerServices.ModelViewToAdornerLayerTransformation
				.TransformBounds(controlBounds);

			// Position and size are only rewritten when the mapped bounds differ from the
			// adorner's current bounds.
			if (bounds != lastBounds)
			{
				Canvas.SetLeft(this, bounds.X);
				Canvas.SetTop(this, bounds.Y);

				Width = bounds.Width;
				Height = bounds.Height;

				_fixedOuterBorderRectangle.Width = Width + (RectangleThickness * 2);
				_fixedOuterBorderRectangle.Height = Height + (RectangleThickness * 2);

				_deleteButton.Visibility = Visibility.Visible;
				// Puts the button just past the outer border's right edge; for bounds 100 wide it
				// sits at left 106.
				Canvas.SetLeft(_deleteButton, bounds.Width + (RectangleThickness * 2));
			}

			Visibility = Visibility.Visible;
		}

        private void OnDeleteClick(object sender, RoutedEventArgs e)
        {
            _services.ExecuteInsideTransaction("Delete", () =>
                {
                    var control = AdornedModel as Infragistics.Prototypes.Model.Views.Control;

                    // The parent is read before the removal, because it is needed afterwards to
                    // check whether the group became empty.
                    var panel = control.ParentControl as Infragistics.Prototypes.Model.Views.Group;

                    _services.RemoveChild(AdornedModel);

                    if (panel != null)
                    {
                        // The group is removed only when deleting this control left it with no
                        // children; a control whose parent is not a Group removes nothing else.
                        if (panel.Children.Count == 0)
                        {
                            _services.RemoveChild(panel);
                        }
                    }
                });
        }
    }
}
