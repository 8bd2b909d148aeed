using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Controls_Primitive = System.Windows.Controls.Primitives;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Models.Data;


namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>
    /// Implementation of helper services which provides services for cell managers
    /// </summary>
    public class DesignManagerHelper : IDesignManagerHelper
    {
        private readonly DesignerServices _designServices;
        private readonly ScrollBarDragAdornerProvider _scrollBarAdornerProvider;
        private readonly EditorCanvasAdornerProvider _editorCanvasAdornerProvider;

        /// <summary>
        /// Initializes instance
        /// </summary>
        /// <param name="designServices">Design services</param>
        /// <param name="scrollBarAdornerProvider">ScrollBar drag adorner provider</param>
        /// <param name="editorCanvasAdornerProvider">Editor canvas adorner provider</param>
        public DesignManagerHelper(DesignerServices designServices, ScrollBarDragAdornerProvider scrollBarAdornerProvider, EditorCanvasAdornerProvider editorCanvasAdornerProvider)
        {
            _designServices = designServices;
            _scrollBarAdornerProvider = scrollBarAdornerProvider;
            _editorCanvasAdornerProvider = editorCanvasAdornerProvider;
        }

        /// <summary>
        /// Opened file
        /// </summary>
        public DataObject EditedDocument
        {
            get { return _designServices.EditedDocument; }
        }

        /// <summary>
        /// Gets visual hit-testing of all visuals at the specified point
        /// </summary>
        /// <param name="point">Location in root</param>
        public IEnumerable<UIElement> VisualHitTest(Point point)
        {
            return _designServices.GetVisualsAt(point);
        }

        /// <summary>
        /// Gets model hit-testing of all visuals at the specified point
        /// </summary>
        /// <param name="point">Location in root</param>
        public IEnumerable<DataObject> HitTest(Point point)
        {
            return _designServices.GetUnfilteredHitModel(point);
        }

        /// <summary>
        /// Gets visual corresponding to data object
        /// </summary>
        /// <param name="dataObject">Data object to get visual for</param>
        public UIElement ToVisual(DataObject dataObject)
        {
            return _designServices.ToVisual(dataObject);
        }

        /// <summary>
        /// gets data object bounds in root
        /// </summary>
        /// <param name="dataObject">Bounds of specified object within the root</param>
        public Rect GetBounds(DataObject dataObject)
        {
            return _designServices.Tree.GetBounds(dataObject);
        }

        /// <summary>
        /// Gives focus to design host
        /// </summary>
        public void FocusDesignSurface()
        {
            _designServices.FocusDesignSurface();
        }

        /// <summary>
        /// Returns editor canvas
        /// </summary>
        /// <param name="dataObject">Data object to draw in canvas</param>
        public IEditorCanvas GetEditorCanvas(DataObject dataObject)
        {
            // Each call shows the canvas overlay for dataObject and returns a new wrapper around
            // the provider's single shared adorner.
            _editorCanvasAdornerProvider.TurnOnFor(dataObject);
            return new EditorCanvas(_editorCanvasAdornerProvider, _editorCanvasAdornerProvider.Adorner, _designServices);
        }

        /// <summary>
        /// Activates scrol bars for controls which support IScrollInfo
        /// </summary>
        /// <param name="control">Control to support scrolling</param>
        /// <param name="viewer">Viewer extraction function</param>
        public void ActivateScrollbars(DataObject control, Func<FrameworkElement, ScrollViewer> viewer)
        {
            // The ScrollViewer variant hides the scroll parts and makes no scroll transaction.
            _scrollBarAdornerProvider.TurnOnFor(control,viewer,false, false);
        }

        /// <summary>
        /// Activates scrollbars for controls
        /// </summary>
        /// <param name="control">Control to support scrolling</param>
        /// <param name="verticalScroll">Vertical scroll extraction function</param>
        /// <param name="horizontalScroll">Horizontal scroll extraction function</param>
        public void ActivateScrollbars(DataObject control, Func<FrameworkElement, Controls_Primitive.RangeBase> horizontalScroll, Func<FrameworkElement, Controls_Primitive.RangeBase> verticalScroll)
        {
            // Same as the overload that takes both flags, with the scroll parts shown and a
            // transaction used on scroll change.
            _scrollBarAdornerProvider.TurnOnFor(control, horizontalScroll, verticalScroll, true, true);
        }

        /// <summary>
        /// Activates scrollbars for controls using specified thumb size
        /// </summary>
        /// <param name="control">Control to support scrolling</param>
        /// <param name="verticalScroll">Vertical scroll extraction function</param>
        /// <param name="horizontalScroll">Horizontal scroll extraction function</param>
        /// <param name="thumbSize">Size of scrollthumb</param>
        public void ActivateScrollbars(DataObject control, Func<FrameworkElement, Controls_Primitive.RangeBase> horizontalScroll, Func<FrameworkElement, Controls_Primitive.RangeBase> verticalScroll, int thumbSize)
        {
            // Same as the two-function overload, with the thumb size passed through.
            _scrollBarAdornerProvider.TurnOnFor(control, horizontalScroll, verticalScroll, true,true, thumbSize);
        }

        /// <summary>
        /// Activates scrollbars for controls specifying whether scroll parts will be shows and if transaction should be used
        /// </summary>
        /// <param name="control">Control to support scrolling</param>
        /// <param name="verticalScroll">Vertical scroll extraction function</param>
        /// <param name="horizontalScroll">Horizontal scroll extraction function</param>
        /// <param name="showScrollParts">Specifies if scrollparts will be visible</param>
        /// <param name="useTransactionOnScrollChange">Specifies if transaction will be used on scrollchange</param>
        public void ActivateScrollbars(DataObject control, Func<FrameworkElement, Controls_Primitive.RangeBase> horizontalScroll, Func<FrameworkElement, Controls_Primitive.RangeBase> verticalScroll,bool showScrollParts,bool useTransactionOnScrollChange)
        {
            _scrollBarAdornerProvider.TurnOnFor(control, horizontalScroll, verticalScroll, showScrollParts, useTransactionOnScrollChange);
        }

        /// <summary>
        /// Deactivates active scroll bars
        /// </summary>
        public void DeactivateScrollbars()
        {
            _scrollBarAdornerProvider.TurnOff();
        }

        /// <summary>
        /// Gets metadata from control which supports such
        /// </summary>
        /// <param name="control">Control to extract metadata from</param>
        public IDesignMetadata GetMetadata(DataObject control)
        {
            return _designServices.ControlDesignServices.GetMetadata(control);
        }

        /// <summary>
        /// Gets exported service value
        /// </summary>
        /// <typeparam name="TService">Type of service to query</typeparam>
        public TService GetService<TService>()
        {
            return _designServices.ContainerServices.GetExportedValue<TService>();
        }

        /// <summary>
        /// Gets service value
        /// </summary>
        /// <typeparam name="TTarget">Service type</typeparam>
        /// <param name="adaptedObject">Object to adapt</param>
        public TTarget GetAdapter<TTarget>(object adaptedObject) where TTarget : class
        {
            return _designServices.AdapterService.Get<TTarget>(adaptedObject);
        }

        /// <summary>
        /// Starts new transaction and executes specified action
        /// </summary>
        /// <param name="description">Transaction description</param>
        /// <param name="action">Action to execute</param>
        public void ExecuteTransaction(string description, Action action)
        {
            _designServices.ExecuteInsideTransaction(description,action);
        }

        /// <summary>
        /// Returns in order traversal
        /// </summary>
        /// <param name="items">Items to traverse</param>
        public IEnumerable<DataObject> InOrderTraversal(IEnumerable<DataObject> items)
        {
            return _designServices.InOrderTraversal(items);
        }

        /// <summary>
        /// Returns <b>True</b> if can select specified element
        /// </summary>
        /// <param name="element">Element to query</param>
        public bool IsSelectable(DataObject element)
        {
            return _designServices.IsSelectable(element);
        }

        /// <summary>
        /// Resets helper
        /// </summary>
        public void Reset()
        {
            // Called by ControlDesignServices each time the peer is cleared, so overlays never
            // outlive the peer that opened them.
            _editorCanvasAdornerProvider.TurnOff();
            _scrollBarAdornerProvider.TurnOff();
        }

        /// <summary>
        /// Wraps the shared canvas adorner: Dispose clears the drawn elements and hides the overlay
        /// for every holder of the adorner.
        /// </summary>
        private class EditorCanvas : IEditorCanvas
        {
            private readonly EditorCanvasAdornerProvider _editorCanvasAdornerProvider;
            private readonly EditorCanvasAdorner _canvas;
            private readonly DesignerServices _services;

            public EditorCanvas(EditorCanvasAdornerProvider editorCanvasAdornerProvider, EditorCanvasAdorner canvas, DesignerServices services)
            {
                _editorCanvasAdornerProvider = editorCanvasAdornerProvider;
                _services = services;
                _canvas = canvas;
                // The handler is removed in Dispose, so the adorner stops raising its event to
                // this wrapper once it is disposed.
                _canvas.Updated += OnUpdated;
            }

            public void Dispose()
            {
                _canvas.Updated -= OnUpdated;
                Clear();
                _editorCanvasAdornerProvider.TurnOff();
            }

            public void Clear()
            {
                _canvas.Children.Clear();
            }

            public void Draw(FrameworkElement element, double x, double y, double width, double height)
            {
                // Caller passes model-view coordinates; these are mapped into adorner-layer space
                // before the element is positioned and sized.
                Rect bounds = _services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(new Rect(x, y, width, height));
                Canvas.SetLeft(element, bounds.X);
                Canvas.SetTop(element, bounds.Y);
                element.Width = bounds.Width;
                element.Height = bounds.Height;

                // Elements accumulate until Clear or Dispose; drawing the same element twice
                // without clearing adds it twice.
                _canvas.Children.Add(element);
            }
            public event EventHandler<EventArgs> Updated;

            private void OnUpdated(object sender, EventArgs e)
            {
                if(Updated!=null)
                    Updated(this,EventArgs.Empty);
            }

        }


    }
}
