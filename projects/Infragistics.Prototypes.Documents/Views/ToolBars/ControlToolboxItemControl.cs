/*
 * Builds the preview shown while a control is dragged from the toolbox onto a view design surface.
 * GetDragControl creates a new model from the item's view model, applies its design defaults and
 * theme-adjusted size, then renders it through RenderDraggedModel. RenderDraggedModel recurses
 * into composite controls and lays their children out on a canvas. Every rendered object goes into
 * one list, which the returned DragControl owns and disposes. Items whose data type is not a view
 * control get a preview showing only their type name, with an empty size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Documents.ToolBars;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;
using System.Windows;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Services;
using System.Windows.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Control = System.Windows.Controls.Control;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Specialization for a control toolbox item
    /// </summary>
    public class ControlToolboxItemControl : ToolboxItemControl
    {
        #region Fields
        /// <summary>
        /// Model created by the most recent GetDragControl call for a view control type. It stays
        /// null until then and is replaced on every such drag.
        /// </summary>
        Prototypes.Model.Views.Control _model;
        #endregion //Fields

        /// <summary>
        /// Gets the adorned model
        /// </summary>
        public Prototypes.Model.Views.Control ControlModel
		{
            get { return _model; }
		}

        /// <summary>
        /// Gets the scaled down object, presenter, potential model visual and sets the view model instance for drag and drop functionalities.
        /// </summary>
        public override IDragControl GetDragControl(DesignerServices services)
        {
            // DataContext must be a ToolboxItemViewModel; the direct cast throws an
            // InvalidCastException for any other context.
            var viewModel = ( ToolboxItemViewModel ) DataContext;

            DataType viewDataType = Prototypes.Model.Views.Control.DataTypeInstance;
            // Only types that are Control or derive from it are rendered. Every other type falls
            // through to the name-only preview at the end.
            if (viewDataType.IsAssignableFrom(viewModel.DataType))
            {
                // For this path the services are treated as view designer services; a different
                // services type makes this cast throw.
                var viewServices = (ViewDesignerServices)services;
                _model = (Prototypes.Model.Views.Control)viewModel.CreateInstance();
                // The metadata returned here supplies the defaults that LoadDefault applies to the
                // new instance before it is sized and rendered.
                var defaultSize = viewServices.ControlDesignServices.GetMetadata(_model);
                defaultSize.LoadDefault(_model, true);

                // Starts from the toolbox item's default size. The initializing services may
                // replace it based on the devices, the current viewbox size, the last used font
                // and responsive mode.
                Size designDefaultSize = new Size(viewModel.DefaultSize.Width, viewModel.DefaultSize.Height);
                // give the theme framework controls a chance to tweak their defaults based on the current theme
                if (services is ViewDesignerServices viewDesignerServices)
                {
                    designDefaultSize = viewDesignerServices.ControlInitializingServices.InitializeControl(_model, designDefaultSize, viewServices.View.CurrentDevice, viewServices.View.Device, viewServices.SceneEditorServices.CurrentView.Content.Viewbox.ActualSize, ViewDesignSurface.InsertKind.ToolboxDragAndDrop, viewServices.LastUsedFont, viewServices.ResponsiveServices.IsResponsiveEnabled);
                }

                // Collects the RenderedObject of every leaf control, including those nested in
                // composites, so the DragControl can dispose all of them later.
                var renderedObjects = new List<RenderedObject>();
                FrameworkElement modelVisual;
                var controlContent = RenderDraggedModel(viewServices, _model, designDefaultSize, out modelVisual, renderedObjects, ViewDesignSurface.InsertKind.ToolboxDragAndDrop);
                var body = new StackPanel();
                body.Children.Add(controlContent);

                if (!string.IsNullOrEmpty(viewModel.InsertionTooltip))
                {
                    var toolTip = new TextBlock()
                    {
                        Text = viewModel.InsertionTooltip
                    };

                    // The text block is measured without limits; its width then sets the negative
                    // side margins, and the -15 top margin pulls the text up toward the rendered
                    // control.
                    toolTip.Measure(new Size(double.MaxValue, double.MaxValue));
                    toolTip.Margin = new Thickness(-toolTip.ActualWidth / 2.0, -15, -toolTip.ActualWidth / 2.0, 0);
                    body.Children.Add(toolTip);
                }

                // The returned DragControl takes ownership of renderedObjects. Its size is the
                // possibly theme-adjusted design size, not the raw toolbox default.
                return new DragControl(renderedObjects, new ContentControl() { Style = ToolboxItemSurfaceDropControlStyle, Content = body }, modelVisual, designDefaultSize);
            }
            
            // Fallback: no model is created, nothing is rendered, the rendered list is null and
            // the size is zero.
            var notPrototyped = new ContentControl() { Style = ToolboxItemSurfaceDropControlStyle,
                                                      Content = new TextBlock() { Text = viewModel.TypeName } };
            return new DragControl(null, notPrototyped, null, new Size());
        }

        /// <summary>
        /// Dispatches on the model kind. A composite becomes a canvas of its children and ignores
        /// defaultSize; any other model becomes one rendered visual sized to defaultSize.
        /// modelVisual receives the element itself, not the ContentControl wrapper that is
        /// returned.
        /// </summary>
        private Control RenderDraggedModel(ViewDesignerServices services, DataObject control, Size defaultSize, out FrameworkElement modelVisual, List<RenderedObject> renderedObjects, ViewDesignSurface.InsertKind insertKind)
        {
            var compositeControl = control as CompositeControl;
            if (compositeControl != null)
            {
                return RenderCompositeControl(services, compositeControl, out modelVisual, renderedObjects, insertKind);
            }

            return RenderControl(services, control, defaultSize, out modelVisual, renderedObjects);
        }

        private Control RenderControl(ViewDesignerServices services, DataObject control, Size defaultSize, out FrameworkElement modelVisual, List<RenderedObject> renderedObjects)
        {
            // The rendered object is added to the list whether or not its Representation is a
            // FrameworkElement. When it is not, modelVisual is null and no size is applied.
            var rendered = services.RendererServices.Render(control);
            modelVisual = rendered.Representation as FrameworkElement;
            var modelVisualAsFrameworkElement = modelVisual as FrameworkElement;
            if (modelVisualAsFrameworkElement != null)
            {
                modelVisualAsFrameworkElement.Width = defaultSize.Width;
                modelVisualAsFrameworkElement.Height = defaultSize.Height;
            }
            renderedObjects.Add(rendered);
            return new ContentControl() { Style = ToolboxItemSurfaceDropControlStyle, Content = rendered.Representation };
        }

        /// <summary>
        /// Each child gets its metadata defaults and default colors and is rendered recursively at
        /// its stored width and height. It is then placed on the canvas at its stored X and Y. The
        /// canvas is sized to the furthest right and bottom child edges: a child at X 10 with
        /// desired width 90 makes it at least 100 wide.
        /// </summary>
        private Control RenderCompositeControl(ViewDesignerServices services, CompositeControl control, out FrameworkElement modelVisual, List<RenderedObject> renderedObjects, ViewDesignSurface.InsertKind insertKind)
        {
            var canvas = new Canvas();
            double maxHeight = 0;
            double maxWidth = 0;

            // The foreach casts every entry of Models to Control, so a non-control entry throws
            // here.
            foreach (Prototypes.Model.Views.Control current in control.Models)
            {
                
                var controlMetadata = current.GetDataType().GetMetadata<ControlDesignMetadata>(true);
                if (controlMetadata != null && controlMetadata.LoadDefault != null)
                {
                    controlMetadata.LoadDefault(current);
                }

                services.ControlInitializingServices.SetDefaultColors(current);

                FrameworkElement modelCanvasVisual;
                // Only the child's visual is kept; the ContentControl wrapper returned by the
                // recursive call is not used.
                RenderDraggedModel(services, current, new Size(CompositeControl.GetWidth(current), CompositeControl.GetHeight(current)), out modelCanvasVisual, renderedObjects, insertKind);
                canvas.Children.Add(modelCanvasVisual);

                Canvas.SetLeft(modelCanvasVisual, CompositeControl.GetX(current));
                Canvas.SetTop(modelCanvasVisual, CompositeControl.GetY(current));
                // For a nested composite this replaces the inner canvas's computed extent with the
                // size stored for it in the parent.
                modelCanvasVisual.Width = CompositeControl.GetWidth(current);
                modelCanvasVisual.Height = CompositeControl.GetHeight(current);

                //we should not use the width and height from the composite control since it has the same values as the inner models which
                //leaves out the top, left corner space, so we need the bottom, right corner of the children instead.
                modelCanvasVisual.Measure(new Size(double.MaxValue, double.MaxValue));
                // Measuring reports the child's desired size, and adding the child's offset gives
                // its far edge, so empty space above and to the left is included in the extent.
                maxWidth = Math.Max( maxWidth, modelCanvasVisual.DesiredSize.Width + CompositeControl.GetX(current));
                maxHeight = Math.Max( maxHeight, modelCanvasVisual.DesiredSize.Height + CompositeControl.GetY(current));
            }

            canvas.Width = maxWidth;
            canvas.Height = maxHeight;
            // The caller sees the whole composite as a single element, the canvas.
            modelVisual = canvas;

            return new ContentControl() { Style = ToolboxItemSurfaceDropControlStyle, Content = canvas };
        }

        /// <summary>
        /// Implementation of <see cref="IDragControl"/> for the control tool box
        /// </summary>
        class DragControl : IDragControl, IDisposable
        {
            /// <summary>
            /// The fallback path passes null for the rendered objects and the model visual, so
            /// neither is assumed to be set.
            /// </summary>
            public DragControl(List<RenderedObject> renderedObjects, Control control, FrameworkElement modelVisual, Size size)
            {
                _renderedObjects = renderedObjects;
                this.ModelVisual = modelVisual;
                this.Control = control;
                this.Size = size;
            }

            #region IDragControl Implementation

            public System.Windows.Controls.Control Control
            {
                get;
                private set;
            }

            public FrameworkElement ModelVisual
            {
                get;
                private set;
            }

            public Size Size
            {
                get;
                private set;
            }
            #endregion

            /// <summary>
            /// Disposes each owned rendered object and then drops the list, so a second call skips
            /// the loop. Control and ModelVisual are cleared as well.
            /// </summary>
            public void Dispose()
            {
                if( _renderedObjects != null )
                {
                    for( int i = 0; i < _renderedObjects.Count; i++ )
                    {
                        _renderedObjects[i].Dispose();
                    }
                    _renderedObjects = null;
                }
                this.Control = null;
                this.ModelVisual = null;
            }
            #region Fields

            List<RenderedObject> _renderedObjects;

            #endregion //Fields
        } 
    }
}
