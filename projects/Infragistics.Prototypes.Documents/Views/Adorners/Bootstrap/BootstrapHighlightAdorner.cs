/*
 * Overlays the children of a Bootstrap box, row or column that are hidden at the container's
 * current form factor. UpdateRelativeProperties collapses the adorner when the adorned model has
 * no area. Otherwise it uses LoadChildren to find the child collection and the rendered
 * BootstrapContainer, then queues ShowAdornersOn on the dispatcher. ShowAdornersOn rebuilds the
 * LayoutRoot canvas with one "Highlight"-styled ContentControl over each hidden child. Each
 * overlay's data context lists the presets of the breakpoints where that child is hidden, with the
 * editor deciding visibility.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Bootstrap;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using BootstrapContainer = Infragistics.Prototypes.Controls.Bootstrap.BootstrapContainer;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    public class BootstrapHighlightAdorner : BaseControlAdorner
    {
        /// <summary>
        /// Shared editor that resolves a child's visibility per form factor and lists every
        /// responsive visibility value.
        /// </summary>
        private readonly BootstrapBoxEditor _editor;
        /// <summary>
        /// Set in OnApplyTemplate and used without a null check, so the template must contain a
        /// Canvas named LayoutRoot.
        /// </summary>
        private Canvas _root;

        public BootstrapHighlightAdorner(DesignerServices services, BootstrapBoxEditor editor)
            : base(services, false)
        {
            // The overlay ignores mouse input, so clicks pass through to the design surface.
            IsHitTestVisible = false;
            _editor = editor;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _root = GetTemplateChild("LayoutRoot") as Canvas;
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
			var rectangle = Services.Tree.GetBounds(AdornedModel);
            // An empty rectangle or a zero-by-zero one collapses the adorner; a rectangle with
            // only one zero side continues.
            if (rectangle.IsEmpty || (rectangle.Width == 0 && rectangle.Height == 0))
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            BootstrapContainer container;
            var children = LoadChildren(model, out container);

            if (children != null)
            {
                // Drawing is deferred to the dispatcher, so the child bounds are read when the
                // queued call runs rather than now.
                Deployment.Current.Dispatcher.BeginInvoke(() => ShowAdornersOn(children, container, model));
            }
        }

        private void ShowAdornersOn(DataCollection<Infragistics.Prototypes.Model.Views.Control> children, BootstrapContainer container, DataObject model)
        {
            // Earlier overlays are removed on every pass, so highlights do not pile up across
            // updates.
            _root.Children.Clear();

            for (var i = 0; i < children.Count; i++)
            {
                var child = children[i];
                var element = Services.ToVisual(child);

                if (element.IsVisible(container))
                {
                    // Only the child's value for the container's current form factor decides
                    // whether it gets an overlay.
                    var visibility = _editor.GetActualVisibility(child, container.GetFormFactor());
                    if (visibility.Value == BootstrapVisibility.Hidden)
                    {
                        // An exception while building one child's overlay drops only that overlay,
                        // and the loop moves on to the next child.
                        try
                        {
                            var presets = new List<object>();

                            foreach (var responsiveValue in _editor.GetAllVisibilityValues(child))
                            {
                                if (responsiveValue.Value == BootstrapVisibility.Hidden)
                                {
                                    // Inserting at the front reverses the order: hidden values met
                                    // in the order x then z give the list [preset(z), preset(x)].
                                    presets.Insert(0, ((ViewDesignerServices)Services).ResponsiveServices.GetPreset((int)responsiveValue.DefinedIn));
                                }
                            }

                            // The child's own render box, starting at (0,0), is mapped into
                            // adorner-layer coordinates to size and place the overlay.
                            var rectangle = Services.LayerServices.ElementToAdornerTransformation(element).TransformBounds(new Rect(0, 0, element.RenderSize.Width, element.RenderSize.Height));

                            // For a Row the overlay content aligns right; for a box or column it
                            // aligns left.
                            var adorner = new ContentControl
                            {
                                Style = _root.Resources["Highlight"] as Style,
                                DataContext = presets,
                                HorizontalContentAlignment = model is Row ? HorizontalAlignment.Right : HorizontalAlignment.Left,
                                Width = rectangle.Width,
                                Height = rectangle.Height
                            };

                            Canvas.SetLeft(adorner, rectangle.Left);
                            Canvas.SetTop(adorner, rectangle.Top);

                            _root.Children.Add(adorner);
                            // The adorner becomes visible only once at least one overlay has been
                            // added.
                            Visibility = Visibility.Visible;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A box yields its Content's children and Content's visual; a row yields its children and
        /// its parent's visual; a column yields its children and its grandparent's visual. Any
        /// other model returns null, so nothing is drawn. The container is null when that visual is
        /// not a BootstrapContainer.
        /// </summary>
        private DataCollection<Infragistics.Prototypes.Model.Views.Control> LoadChildren(DataObject model, out BootstrapContainer container)
        {
            var box = model as BootstrapBox;
            if (box != null)
            {
                container = Services.ToVisual(box.Content) as BootstrapContainer;
                return box.Content.Children;
            }

            var row = model as Row;
            if (row != null)
            {
                container = Services.ToVisual(row.ParentElement) as BootstrapContainer;
                return row.Children;
            }

			var column = model as Column;
			if (column != null)
			{
			    container = Services.ToVisual(column.ParentElement.ParentElement) as BootstrapContainer;
				return column.Children;
			}

			container = null;
            return null;
        }
    }
}
