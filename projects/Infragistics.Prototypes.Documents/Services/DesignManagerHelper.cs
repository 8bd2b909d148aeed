/*
 * Implements IDesignManagerHelper as a thin bridge from design peers to the designer services,
 * forwarding viewport, selection, transaction, hit-test, transform and service lookups. It also
 * owns two adorner providers. Scrollbar adorners are switched on through the ActivateScrollbars
 * overloads, and editor-canvas adorners through GetEditorCanvas, which returns a disposable
 * EditorCanvas wrapping the provider's adorner. Reset turns both providers off, and
 * ControlDesignServices calls it whenever its current peer is cleared. AdornerToHideEventArgs
 * classifies a hide request by an adorner type name.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Design;
using System.Windows.Controls.Primitives;
using Infragistics.Prototypes.Model.Primitives;
using System.Windows.Media;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Services
{
    public class DesignManagerHelper : IDesignManagerHelper
    {
        readonly DesignerServices _designServices;
        readonly ScrollBarDragAdornerProvider _scrollBarAdornerProvider;
        readonly EditorCanvasAdornerProvider _editorCanvasAdornerProvider;

        public DesignManagerHelper(DesignerServices designServices, ScrollBarDragAdornerProvider scrollBarAdornerProvider, EditorCanvasAdornerProvider editorCanvasAdornerProvider)
        {
            _designServices = designServices;
            _scrollBarAdornerProvider = scrollBarAdornerProvider;
            _editorCanvasAdornerProvider = editorCanvasAdornerProvider;
        }

        #region IDesignManagerHelper

        public Dimensions CurrentViewport
        {
            get { return _designServices.RootModelViewport; }
        }

        public bool HasMultipleSelection
        {
            // True only for two or more selected items; an empty or single selection gives false.
            get { return _designServices.SelectionServices.Selection.Count > 1; }
        }

        public bool IsTransactionInProgress
        {
            get { return _designServices.UndoRedoServices.IsTransactionInProgress; }
        }

        public DataObject EditedDocument
        {
            get { return _designServices.EditedDocument; }
        }

        public IEnumerable<UIElement> VisualHitTest(Point point)
        {
            return _designServices.GetVisualsAt(point);
        }

        public GeneralTransform GetModelViewToElementTransform(UIElement element)
        {
            return _designServices.LayerServices.ModelViewToElementTransformation(element);
        }

        public IEnumerable<DataObject> HitTest(Point point)
        {
            return _designServices.GetUnfilteredHitModel(point);
        }

        public UIElement ToVisual(DataObject dataObject)
        {
            return _designServices.ToVisual(dataObject);
        }

        public Rect GetBounds(DataObject dataObject)
        {
            // Layout bounds from the tree are used when available. Only when they are empty do the
            // model's own bounds take over, and only for Control instances that have bounds.
            var bounds = _designServices.Tree.GetBounds(dataObject);
            if( bounds.IsEmpty )
            {
                var controlBounds = dataObject is Model.Views.Control control ? control.GetBounds() : null;
                if( controlBounds != null )
                {
                    // Auto-sized dimensions are read from the rendered element. For example, Left
                    // 10, Top 20, AutoWidth with ActualWidth 120, and Height 30 gives Rect(10, 20,
                    // 120, 30). If no FrameworkElement is found, the bounds stay empty.
                    if( controlBounds.AutoHeight || controlBounds.AutoWidth )
                    {
                        var element = this.ToVisual(dataObject) as FrameworkElement;
                        if( element != null )
                        {
                            bounds = new Rect(
                                  controlBounds.Left
                                , controlBounds.Top
                                , controlBounds.AutoWidth ? element.ActualWidth : controlBounds.Width
                                , controlBounds.AutoHeight ? element.ActualHeight : controlBounds.Height );
                        }
                    }
                    else
                    {
                        bounds = new Rect( 
                              controlBounds.Left
                            , controlBounds.Top
                            , controlBounds.Width
                            , controlBounds.Height );
                    }
                }
            }

            return bounds;
        }

        public void FocusDesignSurface()
        {
            _designServices.FocusDesignSurface();
        }

        public IEditorCanvas GetEditorCanvas(DataObject dataObject)
        {
            // The provider is turned on for the object before its Adorner is read. The returned
            // canvas turns the same provider off when disposed, and Reset also turns it off.
            _editorCanvasAdornerProvider.TurnOnFor(dataObject);

            return new EditorCanvas(_editorCanvasAdornerProvider, _editorCanvasAdornerProvider.Adorner, _designServices);
        }

        public void ActivateScrollbars(DataObject control, Func<FrameworkElement, ScrollViewer> viewer)
        {
            // Wraps a single ScrollViewer lookup and passes both trailing flags as false.
            _scrollBarAdornerProvider.TurnOnFor(control, viewer, false, false);
        }

        public void ActivateScrollbars(DataObject control, Func<FrameworkElement, RangeBase> horizontalScroll, Func<FrameworkElement, RangeBase> verticalScroll)
        {
            // Separate horizontal and vertical range lookups, with scroll parts shown and scroll
            // changes made inside transactions.
            _scrollBarAdornerProvider.TurnOnFor(control, horizontalScroll, verticalScroll, true, true);
        }

        public void ActivateScrollbars(DataObject control, Func<FrameworkElement, RangeBase> horizontalScroll, Func<FrameworkElement, RangeBase> verticalScroll, int thumbSize)
        {
            // Same as the previous overload, with an added thumb size passed to the provider.
            _scrollBarAdornerProvider.TurnOnFor(control, horizontalScroll, verticalScroll, true, true, thumbSize);
        }

        public void ActivateScrollbars(DataObject control, Func<FrameworkElement, RangeBase> horizontalScroll, Func<FrameworkElement, RangeBase> verticalScroll, bool showScrollParts, bool useTransactionOnScrollChange)
        {
            _scrollBarAdornerProvider.TurnOnFor(control, horizontalScroll, verticalScroll, showScrollParts, useTransactionOnScrollChange);
        }

        public void ActivateScrollbars(DataObject control, Func<FrameworkElement, RangeBase> horizontalScroll, Func<FrameworkElement, RangeBase> verticalScroll, Action<DataObject, double> scrollHorizontally, Action<DataObject, double> scrollVertically, bool showScrollParts, bool useTransactionOnScrollChange)
        {
            // The two actions take the control and a double and are handed to the provider
            // together with the range lookups and both flags.
            _scrollBarAdornerProvider.TurnOnFor(control, horizontalScroll, verticalScroll, scrollHorizontally, scrollVertically, showScrollParts, useTransactionOnScrollChange);
        }

        public void DeactivateScrollbars()
        {
            _scrollBarAdornerProvider.TurnOff();
        }

        public IDesignMetadata GetMetadata(DataObject control)
        {
            // Routed through ControlDesignServices so metadata comes from the same peer factory
            // that supplies design peers.
            return _designServices.ControlDesignServices.GetMetadata(control);
        }

        public TService GetService<TService>()
        {
            // Looks the service up in the composition container, where ControlDesignServices also
            // registers this helper.
            return _designServices.ContainerServices.GetExportedValue<TService>();
        }

        public TTarget GetAdapter<TTarget>(object adaptedObject) where TTarget : class
        {
            return _designServices.AdapterService.Get<TTarget>(adaptedObject);
        }

        public void ExecuteTransaction(string description, Action action)
        {
            _designServices.ExecuteInsideTransaction(description, action);
        }

        public bool IsSelectable(DataObject element)
        {
            return _designServices.IsSelectable(element);
        }

        #endregion //IDesignManagerHelper

        /// <summary>
        /// ControlDesignServices calls this when its peer is cleared, so adorners opened by a peer
        /// don't outlive it.
        /// </summary>
        public void Reset()
        {
            _editorCanvasAdornerProvider.TurnOff();
            _scrollBarAdornerProvider.TurnOff();
        }

        /// <summary>
        /// Disposable view of the editor-canvas adorner handed to a peer. It subscribes to the
        /// adorner's Updated event in its constructor and unsubscribes in Dispose.
        /// </summary>
        class EditorCanvas : IEditorCanvas
        {
            readonly EditorCanvasAdornerProvider _editorCanvasAdornerProvider;
            readonly EditorCanvasAdorner _canvas;
            readonly DesignerServices _services;

            public EditorCanvas(EditorCanvasAdornerProvider editorCanvasAdornerProvider, EditorCanvasAdorner canvas, DesignerServices services)
            {
                _editorCanvasAdornerProvider = editorCanvasAdornerProvider;
                _services = services;

                _canvas = canvas;
                _canvas.Updated += OnUpdated;
            }

            #region IEditorCanvas

            public void Dispose()
            {
                // Children are removed before the provider is turned off, so elements drawn
                // through this canvas don't remain on the adorner.
                Clear();
                _canvas.Updated -= OnUpdated;
                _editorCanvasAdornerProvider.TurnOff();
            }

            public void Clear()
            {
                _canvas.Children.Clear();    
            }

            public void Draw(FrameworkElement element, double x, double y, double width, double height)
            {
                // Coordinates arrive in model-view space and are mapped to the adorner layer. With
                // a transform that scales by 2 and has no offset, (5, 5, 10, 10) becomes (10, 10,
                // 20, 20), which sets both the element's position and its size.
                var rect = _services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(new Rect(x, y, width, height));
                
                Canvas.SetLeft(element, rect.X);
                Canvas.SetTop(element, rect.Y);
                element.Width = rect.Width;
                element.Height = rect.Height;
                _canvas.Children.Add(element);
            }


            public event EventHandler<EventArgs> Updated;

            #endregion //IEditorCanvas

            /// <summary>
            /// Re-raises the adorner's Updated event with the canvas as sender and empty arguments.
            /// </summary>
            void OnUpdated(object sender,EventArgs e)
            {
                if( Updated != null )
                    Updated( this, EventArgs.Empty );
            }
        }
    }

    /// <summary>
    /// A custom class for adorner hide requests.
    /// </summary>
    public class AdornerToHideEventArgs : EventArgs
    {
        /// <summary>
        /// Checked by exact, case-sensitive comparison against four fixed adorner names; any other
        /// value, including null, makes every check return false.
        /// </summary>
        readonly string _adornerType;

        public AdornerToHideEventArgs(string type)
        {
            _adornerType = type;
        }

        public bool IsSelectionAdorner()
        {
            return _adornerType == "SelectionAdorner";
        }

        public bool IsSelectionAdornerControlPoints()
        {
            return _adornerType == "SelectionAdornerControlPoints";
        }

        public bool IsPropertyEditorAdorner()
        {
            return _adornerType == "PropertyEditorAdorner";
        }

        public bool IsViewportPropertiesAdorner()
        {
            return _adornerType == "ViewportPropertiesAdorner";
        }
    }
}
