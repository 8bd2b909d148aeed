using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// Builds the layers of a document designer: the model view at the bottom and the input
    /// capture layer over it, stacked in one grid. The adorner layer is the input layer's content,
    /// so an adorner's own controls take the mouse first and what they leave bubbles on to the
    /// layer. Subclasses add their own layers in ContentLoaded to a grid over the input layer: with
    /// no background it takes the mouse only where those layers have elements.
    /// </summary>
    public class VisualStructureBuilder : IVisualStructureBuilder
    {
        private readonly Grid _root = new Grid();
        private IModelViewLayer _modelViewLayer;
        private DesignerAdornerLayer _adornerLayer;
        private InputCaptureLayer _inputLayer;
        private bool _isActive;

        public event EventHandler LayerVisualInitialized;

        public FrameworkElement DesignerRootVisual { get { return _root; } }

        public bool IsVisualInitialized { get; private set; }

        public IModelViewLayer ModelViewLayer { get { return _modelViewLayer; } }

        public IAdornerLayer AdornerLayer { get { return _adornerLayer; } }

        public IEnumerable<IInputCaptureLayer> InputLayers { get { yield return _inputLayer; } }

        public IInputCaptureLayer DefaultInputLayer { get { return _inputLayer; } }

        public IEnumerable<IInternalLayer> AllLayers
        {
            get { return new IInternalLayer[] { _modelViewLayer, _adornerLayer, _inputLayer }; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                if (value) _inputLayer.Activate(); else _inputLayer.Deactivate();
            }
        }

        public void BuildLayersStructure(IContainerManager containerServices)
        {
            _modelViewLayer = containerServices.PrivateContainerService.GetExportedValue<IModelViewLayer>();
            _adornerLayer = new DesignerAdornerLayer();
            _inputLayer = new InputCaptureLayer("Input Layer", layer => layer.IsHitTestVisible = true, layer => layer.IsHitTestVisible = false, _adornerLayer);
        }

        public void InitializeVisual()
        {
            _root.Children.Add((UIElement)_modelViewLayer);
            _inputLayer.Content = _adornerLayer;
            _root.Children.Add(_inputLayer);
            var content = new Grid();
            _root.Children.Add(content);
            ContentLoaded(content);
            IsVisualInitialized = true;
            var handler = LayerVisualInitialized;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>Called once the layers are in the grid, with the grid laid over them.</summary>
        protected virtual void ContentLoaded(Grid content)
        {
        }

        /// <summary>
        /// The adorner layer: a canvas in surface coordinates. Adorners place themselves on it
        /// and are told to update whenever the layout of the layers changes; a removed adorner
        /// is disposed, which gives it back to its provider.
        /// </summary>
        [RequireNeutralAlign]
        private sealed class DesignerAdornerLayer : ContentControl, IAdornerLayer
        {
            private static readonly LayerIdentifier _Identifier = LayerIdentifier.AdornerLayer;
            private readonly Canvas _canvas = new Canvas();
            private readonly List<IAdorner> _adorners = new List<IAdorner>();
            private readonly HashSet<IAdorner> _following = new HashSet<IAdorner>();
            private IContainerServices _containerServices;

            public DesignerAdornerLayer()
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch;
                VerticalContentAlignment = VerticalAlignment.Stretch;
                Content = _canvas;
            }

            public LayerIdentifier Identifier { get { return _Identifier; } }

            public Canvas RootCanvas { get { return _canvas; } }

            public IEnumerable<IAdorner> Adorners { get { return _adorners; } }

            public int AdornerCount { get { return _adorners.Count; } }

            public void Initialize(IContainerServices containerServices)
            {
                _containerServices = containerServices;
            }

            public void AddAdorner(IAdorner adorner)
            {
                if (_adorners.Contains(adorner)) return;
                adorner.InitializeVisual(_containerServices);
                _adorners.Add(adorner);
                _canvas.Children.Add(adorner.Visual);
                if (adorner.InitializePosition(this))
                {
                    _following.Add(adorner);
                    Update(adorner);
                }
            }

            public void RemoveAdorner(IAdorner adorner)
            {
                if (!_adorners.Remove(adorner)) return;
                _following.Remove(adorner);
                _canvas.Children.Remove(adorner.Visual);
                adorner.Dispose();
            }

            public bool Contains(IAdorner adorner)
            {
                return _adorners.Contains(adorner);
            }

            public bool IsAdornerVisualAttached(FrameworkElement visual)
            {
                for (DependencyObject current = visual; current != null; current = VisualTreeHelper.GetParent(current))
                {
                    if (current == _canvas) return true;
                }
                return false;
            }

            /// <summary>The adorner drawn last (on top) whose visual has a hit-testable element at the point (relative to the root visual).</summary>
            public IAdorner GetTopmostAdornerAt(Point hostPosition)
            {
                Point point = VisualServices.RootVisual.TranslatePoint(hostPosition, _canvas);
                return _adorners
                    .OrderByDescending(a => Canvas.GetZIndex(a.Visual))
                    .FirstOrDefault(a => a.Visual.IsHitTestVisible && a.Visual.InputHitTest(_canvas.TranslatePoint(point, a.Visual)) != null);
            }

            public GeneralTransform GetTransformTo(UIElement element)
            {
                return TransformToVisual(element);
            }

            public GeneralTransform GetTransformFrom(UIElement element)
            {
                return element.TransformToVisual(this);
            }

            public void UpdateVisualLayout()
            {
                foreach (var adorner in _following.ToList()) Update(adorner);
            }

            private static void Update(IAdorner adorner)
            {
                if (adorner.AdornedVisual != null)
                    adorner.UpdateRelativeProperties(adorner.AdornedModel, adorner.AdornedVisual);
            }
        }
    }
}
