/*
 * Places each child at the design-time bounds of the model Control attached to it, and can stretch
 * a child to the right or bottom edge according to its Layout flags. During measure, LoadElements
 * builds or refreshes one cached ElementInfo per child, which measures auto-sized or laid-out
 * children and computes integer final bounds. The panel then reports the extent of those bounds.
 * During arrange, each child is placed at its final bounds, shifted by HorizontalOffset and
 * VerticalOffset. Model property changes and child VisualUpdated events both call Invalidate,
 * which coalesces measure requests and holds back any raised during arrange until the arrange loop
 * finishes. Unloading releases every cached ElementInfo and its subscriptions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Panel = System.Windows.Controls.Panel;
using Control = Infragistics.Prototypes.Model.Views.Control;
using ModelPanel = Infragistics.Prototypes.Model.Views.Panel;

namespace Infragistics.Prototypes.Controls
{
    public class Container : Panel, IContainerControl
    {
        /// <summary>
        /// Attached to children. A change invalidates the measure of the child's visual parent,
        /// which is normally this panel.
        /// </summary>
        public static readonly DependencyProperty ControlProperty = DependencyProperty.RegisterAttached("Control", typeof(Control), typeof(Container), new PropertyMetadata(null, OnContainerLayoutParameterChanged));
        public static readonly DependencyProperty ClipToContainerProperty = DependencyProperty.Register("ClipToContainer", typeof(bool), typeof(Container), new PropertyMetadata(true, OnClipToContainerChanged));
        /// <summary>
        /// Changing Layout invalidates the measure of this panel's own visual parent, not this
        /// panel.
        /// </summary>
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register("Layout", typeof(Layout), typeof(Container), new PropertyMetadata(Layout.None, OnContainerLayoutParameterChanged));
        /// <summary>
        /// Offsets only shift children during arrange, so changing them triggers a re-arrange and
        /// not a re-measure.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(int), typeof(Container), new PropertyMetadata(0, OnOffsetChanged));
        public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset", typeof(int), typeof(Container), new PropertyMetadata(0, OnOffsetChanged));

        private const int HorizontalLayout = 0xFF;
        private const int VerticalLayout = 0xFF00;

        /// <summary>
        /// Set when a measure has been requested and cleared at the start of MeasureOverride, so
        /// repeated Invalidate calls before that measure request only one.
        /// </summary>
        private bool _invalidated;
        /// <summary>
        /// One slot per child index. A slot is null for children that are not FrameworkElements or
        /// that have no Control attached.
        /// </summary>
        private ElementInfo[] _elements;
        /// <summary>
        /// Number of slots the measure and arrange loops visit; LoadElements sets it to the child
        /// count.
        /// </summary>
        private int _elementCount;
        /// <summary>
        /// Union of all child final bounds from the last measure, before offsets are applied.
        /// </summary>
        private Rect _desiredBounds;
        /// <summary>
        /// The clip geometry is rebuilt only when the arrange size differs from this value.
        /// </summary>
        private Size _lastSize;
        private bool _invalidatedOnArrange;
        /// <summary>
        /// True only inside the arrange loop. While it is set, Invalidate records the request in
        /// _invalidatedOnArrange and does nothing else.
        /// </summary>
        private bool _runningArrange;

        #region Constructor

        /// <summary>
        /// Loading and resizing both force a fresh measure through Invalidate.
        /// </summary>
        public Container()
        {
            SizeChanged += OnSizeChanged;
            Unloaded += OnUnloaded;
            Loaded += OnLoaded;
        }

        #endregion

        #region Public Properties

        public bool ClipToContainer
        {
            get { return (bool)GetValue(ClipToContainerProperty); }
            set { SetValue(ClipToContainerProperty, value); }
        }

        public Layout Layout
        {
            get { return (Layout)GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        public int HorizontalOffset
        {
            get { return (int)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        public int VerticalOffset
        {
            get { return (int)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        protected Rect DesiredBounds
        {
            get { return _desiredBounds; }
        }

        #endregion

        #region Attached Properties

        /// <summary>
        /// Returns null when no Control is attached to the element.
        /// </summary>
        public static Bounds GetBounds(UIElement element)
        {
            var control = GetControl(element);
            return control != null ? BoundsHelper.GetBounds(control) : null;
        }

        public static Control GetControl(DependencyObject element)
        {
            return (Control)element.GetValue(ControlProperty);
        }

        public static void SetControl(DependencyObject element, Control value)
        {
            element.SetValue(ControlProperty, value);
        }

        #endregion

        #region Measurement

        protected override Size MeasureOverride(Size availableSize)
        {
            // Cleared first, so an Invalidate that happens during or after this measure can
            // request another one.
            _invalidated = false;

            // Create measurement constraints based on layout.
            var constraints = CalculateDesiredSize(availableSize);

            // Build element list
            LoadElements(availableSize);

            /* Measure Pass */

            _desiredBounds = Rect.Empty;

            var maxSize = new Size();
            for (int i = 0; i < _elementCount; i++)
            {
                var info = _elements[i];
                if (info != null)
                {
                    // Skipped for children already measured inside LoadElement during this pass.
                    info.Measure();

                    // Only an unconstrained axis sizes to content. Example: with infinite width
                    // and children whose FinalRight values are 100 and 250, the reported width is
                    // 250.
                    if (double.IsPositiveInfinity(constraints.Width))
                        maxSize.Width = Math.Max(maxSize.Width, info.FinalRight);

                    if (double.IsPositiveInfinity(constraints.Height))
                        maxSize.Height = Math.Max(maxSize.Height, info.FinalBottom);

                    if (_desiredBounds.IsEmpty)
                        _desiredBounds = info.FinalBounds;
                    else
                        _desiredBounds.Union(info.FinalBounds);
                }
            }

            // Combine the bounds we calculated with the constraints our layout set earlier, so we can use infinity as necessary.
            return new Size(double.IsPositiveInfinity(constraints.Width) ? maxSize.Width : constraints.Width,
                double.IsPositiveInfinity(constraints.Height) ? maxSize.Height : constraints.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Cleared here and set by Invalidate calls made while children are being arranged.
            _invalidatedOnArrange = false;

            if (_lastSize != finalSize)
            {
                UpdateClip(finalSize);
                _lastSize = finalSize;
            }

            if (_elements != null)
            {
                // Children can raise VisualUpdated from inside their own Arrange. This flag makes
                // those calls only record the request, and the finally block clears it even if an
                // arrange throws.
                _runningArrange = true;
                try
                {
                    for (int i = 0; i < _elementCount; i++)
                    {
                        var info = _elements[i];
                        if (info != null)
                            info.ArrangeOverride(finalSize);
                    }
                }
                finally
                {
                    _runningArrange = false;
                }

                // Every request raised during the loop is collapsed into one Invalidate after it.
                if (_invalidatedOnArrange)
                    Invalidate();
            }

            return finalSize;
        }

        #endregion

        #region Private Methods

        private static void OnClipToContainerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var thisElement = (Container)d;
            thisElement.UpdateClip();
        }

        /// <summary>
        /// Serves both the attached Control property, where d is a child, and Layout, where d is
        /// the container. In each case the measure of d's visual parent is invalidated.
        /// </summary>
        private static void OnContainerLayoutParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var parent = VisualTreeHelper.GetParent(d) as UIElement;
            if (parent != null)
                parent.InvalidateMeasure();
        }

        private static void OnOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var thisElement = (Container)d;
            thisElement.InvalidateArrange();
        }

        #endregion

        #region Measure Helpers

        /// <summary>
        /// An axis is constrained to the available size only when Layout has the matching flag.
        /// Example: Layout.Right with 800 available gives width 800; without Right the width is
        /// infinite and is later taken from the children.
        /// </summary>
        private Size CalculateDesiredSize(Size availableSize)
        {
            double width;
            double height;

            var layout = Layout;

            if (layout.HasFlag(Layout.Right))
            {
                if (!double.IsInfinity(availableSize.Width))
                    width = availableSize.Width;
                else
                    width = double.PositiveInfinity;
            }
            else
                width = double.PositiveInfinity;

            if (layout.HasFlag(Layout.Bottom))
            {
                if (!double.IsInfinity(availableSize.Height))
                    height = availableSize.Height;
                else
                    height = double.PositiveInfinity;
            }
            else
                height = double.PositiveInfinity;

            return new Size(width, height);
        }

        /// <summary>
        /// Initializes the element info array.
        /// </summary>
        private bool LoadElements(Size availableSize)
        {
            var children = Children;

            var changed = false;

            if (_elements == null || _elements.Length < children.Count)
            {
                if (_elements != null)
                {
                    for (int i = 0; i < _elements.Length; i++)
                    {
                        var info = _elements[i];
                        if (info != null)
                            info.Reset();
                    }                    
                }

                _elements = new ElementInfo[children.Count];
                changed = true;
            }
            else if (_elements.Length > children.Count)
            {
                for (int i = children.Count; i < _elements.Length; i++)
                {
                    var info = _elements[i];
                    if (info != null)
                    {
                        info.Reset();
                        _elements[i] = null;
                    }
                }

                changed = true;
            }

            // Each slot is matched to the child at the same index.
            for (int i = 0; i < children.Count; i++)
            {
                var element = children[i] as FrameworkElement;
                var info = _elements[i];
                if (element != null)
                {
                    if (info == null)
                    {
                        info = new ElementInfo(this);
                        _elements[i] = info;
                    }

                    // LoadElement returns false with a null Element only when no Control is
                    // attached, so that slot is dropped.
                    if (info.LoadElement(element, availableSize))
                        changed = true;
                    else if (info.Element == null)
                        _elements[i] = null;
                }
                else if (info != null)
                {
                    info.Reset();
                    _elements[i] = null;
                    changed = true;
                }
            }

            if (changed || _elementCount != children.Count)
            {
                _elementCount = children.Count;
                return true;
            }

            return false;
        }

#region ElementInfo

        /// <summary>
        /// Per-child cache of the element, its model Control, its layout flags and its computed
        /// integer bounds. It also holds the event subscriptions that feed Invalidate.
        /// </summary>
        class ElementInfo
        {
            private static readonly ElementInfo _Start = new ElementInfo(null);

            private readonly Container _parent;
            private FrameworkElement _element;
            private Control _control;
            private Layout _layout;

            /// <summary>
            /// Records whether the element was already measured during the current LoadElement, so
            /// Measure() does not measure it twice.
            /// </summary>
            private State _state;

            /* Bounds from model */

            private Bounds _designBounds;
            
            /* Bounds from measurement */

            private Size _desiredSize;

            /* Final bounds */

            private int _finalLeft;
            /// <summary>
            /// Final bounds in container coordinates, before the container's offsets are added.
            /// </summary>
            private int _finalTop;
            private int _finalWidth;
            private int _finalHeight;

            public ElementInfo(Container parent)
            {
                _parent = parent;
            }

            /// <summary>
            /// Gets the current element.
            /// </summary>
            public UIElement Element { get { return _element; } }

            /// <summary>
            /// Used by MeasureOverride to size content along unconstrained axes.
            /// </summary>
            public int FinalRight { get { return _finalLeft + _finalWidth; } }
            public int FinalBottom { get { return _finalTop + _finalHeight; } }

            /// <summary>
            /// Element layout specification.
            /// </summary>
            public Layout Layout { get { return _layout; } }

            public Rect FinalBounds
            {
                get { return new Rect(_finalLeft, _finalTop, _finalWidth, _finalHeight); }
            }

            [Flags]
            private enum State
            {
                None = 0x0,
                Measured = 0x1
            }

            /// <summary>
            /// Returns true when the element, control, layout, design bounds or desired size
            /// changed, and false when nothing changed or no Control is attached.
            /// </summary>
            public bool LoadElement(FrameworkElement element, Size parentSize)
            {
                var control = Container.GetControl(element);
                if (control != null)
                {
                    var layout = ModelPanel.GetLayout(control);

                    // Cleared on every load, so a child that is not measured below gets measured
                    // by Measure() at its final size.
                    _state = State.None;

                    // Retrieve design-time bounds.
                    var designBounds = BoundsHelper.GetBounds(control);
                    var stretched = false;
                    
                    // A control without design bounds is treated as a zero-size box at the origin
                    // and is not measured here.
                    if (designBounds == null)
                        designBounds = Bounds.Create(0, 0, 0, 0);
                    else if(designBounds.AutoWidth || designBounds.AutoHeight || layout != Layout.None)
                    {
                        // Compute measurement constraints based on design-time bounds and layout.
                        var constraints = GetAvailableSize(designBounds, layout, parentSize);

                        element.Measure(constraints);
                        _state |= State.Measured;

                        // Determine if the size changed from our last measure. If it did, we have to invalidate it
                        // and re-run the grand parade again.
                        var desiredSize = element.DesiredSize;
                        // Example: if a text element's desired width grows from 80 to 120,
                        // stretched forces a reload so SetFinalBounds recomputes the bounds even
                        // when nothing else changed.
                        if (desiredSize != _desiredSize)
                        {
                            stretched = true;
                            _desiredSize = desiredSize;
                        }

                        // Groups are moved to the origin of their contents.
                        var group = element as GroupContainer;
                        if (group != null)
                        {
                            var groupBounds = group.DesiredBounds;
                            if (!groupBounds.IsEmpty)
                                designBounds = designBounds.Move((int)groupBounds.X, (int)groupBounds.Y);
                        }
                            
                        // Auto-layout elements use the desired size.
                        // Note that this doesn't work great for elements that are (say) autoheight,
                        // but fixed width.
                    }

                    // When nothing changed, the existing subscriptions and final bounds are kept.
                    if (!stretched && _element == element && _control == control && _layout == layout && _designBounds == designBounds)
                        return false;

                    // Unsubscribes from the previous element and control before subscribing again,
                    // so handlers are never attached twice.
                    Reset();

                    _element = element;
                    var notifier = _element as IExplicitUpdateNotifier;
                    if(notifier != null)
                        notifier.VisualUpdated += OnVisualUpdated;
                    _control = control;
                    _control.PropertyChanged += OnControlPropertyChanged;

                    _layout = layout;

                    _designBounds = designBounds;

                    // Reads _desiredSize only on auto-sized axes, so a desired size left over from
                    // an earlier measure does not affect fixed axes.
                    SetFinalBounds();

                    return true;
                }
                else
                    Reset();

                return false;
            }

            /// <summary>
            /// Clears only the element, the control and their subscriptions. Because _element
            /// becomes null, the next LoadElement always takes the reload path.
            /// </summary>
            public void Reset()
            {
                if (_element != null)
                {
                    var notifier = _element as IExplicitUpdateNotifier;
                    if (notifier != null)
                        notifier.VisualUpdated -= OnVisualUpdated;

                    _element = null;
                }

                if (_control != null)
                {
                    _control.PropertyChanged -= OnControlPropertyChanged;
                    _control = null;
                }
            }

            /// <summary>
            /// Requires a loaded element; every non-null slot in _elements has one after
            /// LoadElements.
            /// </summary>
            public void Measure()
            {
                if ((_state & State.Measured) != 0)
                    return;

                _element.Measure(new Size(_finalWidth, _finalHeight));
                _state |= State.Measured;
            }

            /// <summary>
            /// A Bottom flag stretches the child over the full height from the top, and a Right
            /// flag over the full width from the left. Example: with Right, a 600-wide container
            /// and HorizontalOffset 10, the child is arranged at x = 10 with width 600.
            /// </summary>
            public void ArrangeOverride(Size finalSize)
            {
                double left, top, width, height;

                if (_layout.HasFlag(Layout.Bottom))
                {
                    top = 0;
                    height = finalSize.Height;
                }
                else
                {
                    top = _finalTop;
                    height = _finalHeight;
                }

                if (_layout.HasFlag(Layout.Right))
                {
                    left = 0;
                    width = finalSize.Width;
                }
                else
                {
                    left = _finalLeft;
                    width = _finalWidth;
                }

                _element.Arrange(new Rect(
                    left + _parent.HorizontalOffset,
                    top + _parent.VerticalOffset,
                    width, height));
            }

            /// <summary>
            /// Builds measure constraints per axis. A fixed axis uses the design size. An auto axis
            /// uses the parent size when the matching Layout flag is set, is unbounded when the
            /// maximum is int.MaxValue, and otherwise uses that maximum. Example: auto width with
            /// MaxWidth 300 and no Right flag gives 300.
            /// </summary>
            private static Size GetAvailableSize(Bounds designBounds, Layout layout, Size parentSize)
            {
                double availableWidth = 0, availableHeight = 0;

                if (designBounds.AutoWidth)
                {
                    if (layout.HasFlag(Layout.Right))
                        availableWidth = parentSize.Width;
                    else if (designBounds.MaxWidth == int.MaxValue)
                        availableWidth = double.PositiveInfinity;
                    else
                        availableWidth = designBounds.MaxWidth;
                }
                else
                    availableWidth = designBounds.Width;

                if (designBounds.AutoHeight)
                {
                    if (layout.HasFlag(Layout.Bottom))
                        availableHeight = parentSize.Height;
                    else if (designBounds.MaxHeight == int.MaxValue)
                        availableHeight = double.PositiveInfinity;
                    else
                        availableHeight = designBounds.MaxHeight;
                }
                else
                    availableHeight = designBounds.Height;

                return new Size(availableWidth, availableHeight);
            }

            /// <summary>
            /// Auto axes take the desired size truncated to an int, fixed axes take the design
            /// size, and both are passed through the design bounds' FitWidth and FitHeight.
            /// </summary>
            private void SetFinalBounds()
            {
                // Compute final bounds
                var measuredWidth = _designBounds.AutoWidth ? (int)_desiredSize.Width : _designBounds.Width;
                var measuredHeight = _designBounds.AutoHeight ? (int)_desiredSize.Height : _designBounds.Height;

                _finalLeft = _designBounds.Left;
                _finalTop = _designBounds.Top;
                _finalWidth = _designBounds.FitWidth(measuredWidth);
                _finalHeight = _designBounds.FitHeight(measuredHeight);
            }

            private void OnVisualUpdated(object sender, EventArgs e)
            {
                // Within the Arrange step, Invalidate only records the
                // request, which is handled once after the arrange loop.
                _parent.Invalidate();
            }

            /// <summary>
            /// Only changes to the Id, bounds extension or layout extension trigger a re-layout;
            /// all other property changes are ignored.
            /// </summary>
            private void OnControlPropertyChanged(object sender, DataPropertyChangedEventArgs e)
            {
                if(ReferenceEquals(e.Property, ViewElement.IdProperty) ||
                    ReferenceEquals(e.Property, ModelPanel.BoundsExtensionProperty) ||
                    ReferenceEquals(e.Property, ModelPanel.LayoutExtensionProperty))
                {
                    _parent.Invalidate();
                }
            }
        }
#endregion

        #region IContainerControl

        UIElementCollection IContainerControl.Children
        {
            get { return Children; }
        }

        GeneralTransform IContainerControl.TransformToVisual(UIElement d)
        {
            return TransformToVisual(d);
        }

        #endregion

        #endregion

        #region Event Handlers

        /// <summary>
        /// Resizing can change the sizes of stretched and auto-sized children, so the panel
        /// measures again.
        /// </summary>
        void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Invalidate();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Because _elements becomes null, the next measure builds fresh infos and subscribes
        /// again.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_elements != null)
            {
                // Release the elements from the cache when we go away.
                for (int i = 0; i < _elements.Length; i++)
                {
                    var info = _elements[i];
                    if (info != null)
                    {
                        info.Reset();
                        _elements[i] = null;
                    }
                }

                _elements = null;
            }
        }

        /// <summary>
        /// Used when ClipToContainer changes outside of arrange, so it clips to the size already
        /// laid out.
        /// </summary>
        private void UpdateClip()
        {
            UpdateClip(new Size(ActualWidth, ActualHeight));
        }

        private void UpdateClip(Size size)
        {
            Clip = ClipToContainer
                ? new RectangleGeometry { Rect = new Rect(0, 0, size.Width, size.Height) }
                : null;
        }

        /// <summary>
        /// A request made during arrange is deferred until the arrange loop ends. Otherwise, only
        /// the first call before the next measure actually invalidates it.
        /// </summary>
        private void Invalidate()
        {
            if (_runningArrange)
            {
                _invalidatedOnArrange = true;
                return;
            }

            if (!_invalidated)
            {
                _invalidated = true;
                InvalidateMeasure();
            }
        }

#endregion
    }
}
