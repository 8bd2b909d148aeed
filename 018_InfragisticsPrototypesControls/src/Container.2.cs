/*
 * Positions each child at the bounds of the model Control attached to it, then shifts or stretches
 * those bounds by how far the design parent's actual size differs from the design content size.
 * MeasureOverride finds the nearest ViewContentPanel ancestor to get that size difference.
 * LoadElements then keeps one ElementInfo per child in step with Children, and AdjustElements
 * turns design bounds into final integer rectangles using the Layout flags and snap-to chains;
 * ArrangeOverride places children at those rectangles. ElementInfo instances subscribe to their
 * element and Control and request a new measure when either changes; Unloaded releases every
 * subscription.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls
{
    using Panel = System.Windows.Controls.Panel;

    /// <summary>
    /// Layout container.
    /// </summary>
    public class Container : Panel
    {
        #region Constants

        /// <summary>
        /// Bit masks applied to an element's Layout so that a switch sees only the flags handled by
        /// the horizontal branch (Left, CenterX, Width) or, for the next constant, the vertical
        /// branch (Bottom, CenterY, Height).
        /// </summary>
        private const int HorizontalLayout = 255;
        private const int VerticalLayout = 65280;

        #endregion

        #region Fields

        /// <summary>
        /// Set when an ElementInfo has already requested a new measure, so further change
        /// notifications are ignored; MeasureOverride clears it.
        /// </summary>
        private bool _invalidated;
        /// <summary>
        /// False after a measure that found no usable design size; ArrangeOverride then arranges
        /// nothing and OnSizeChanged keeps asking for a new measure.
        /// </summary>
        private bool _validMeasure;
        /// <summary>
        /// May be longer than Children after children are removed; _elementCount bounds every loop,
        /// and trailing slots are nulled.
        /// </summary>
        private ElementInfo[] _elements;
        private int _elementCount;
        /// <summary>
        /// Size difference used by the last computed layout, compared in LoadElements to decide
        /// whether final bounds must be recalculated.
        /// </summary>
        private Point _layoutDesignSizeDelta;
        private FrameworkElement _designParent;
        private bool _registeredToParent;
        private Rect _desiredBounds;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the Container class.
        /// </summary>
        public Container()
        {
            // ActualWidth and ActualHeight are still zero here, so the first clip is empty until
            // OnSizeChanged replaces it.
            UpdateClip();
            SizeChanged += OnSizeChanged;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        #endregion

        #region Properties

        #region ClipToContainer

        /// <summary>
        /// Identifies the ClipToContainer dependency property.
        /// </summary>
        public static readonly DependencyProperty ClipToContainerProperty = DependencyProperty.Register("ClipToContainer",
            typeof(bool), typeof(Container), new PropertyMetadata(true, OnClipToContainerChanged));

        /// <summary>
        /// Gets or sets whether the container will clip children that are not within the bounds of the container's ActualWidth and ActualHeight.
        /// </summary>
        public bool ClipToContainer
        {
            get { return (bool)GetValue(ClipToContainerProperty); }
            set { SetValue(ClipToContainerProperty, value); }
        }

        /// <summary>
        /// Rebuilds the clip geometry, or removes it when clipping is turned off.
        /// </summary>
        private static void OnClipToContainerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only on Container, so the cast cannot fail.
            Container container = (Container)d;
            container.UpdateClip();
        }

        #endregion // ClipToContainer

        #region Control

        /// <summary>
        /// Identifies the Control attached dependency property. Gets or sets a reference to the Control that provides layout information.
        /// </summary>
        public static readonly DependencyProperty ControlProperty = DependencyProperty.RegisterAttached("Control",
            typeof(Infragistics.Prototypes.Model.Views.Control), typeof(Container), new PropertyMetadata(null, OnContainerLayoutParameterChanged));

        /// <summary>
        /// Gets a reference to the Control that provides layout information.
        /// </summary>
        /// <param name="element">The target element.</param>
        public static Infragistics.Prototypes.Model.Views.Control GetControl(DependencyObject element)
        {
            // Returns null for any child without an attached Control; such children get no
            // ElementInfo and are neither measured nor arranged here.
            return (Infragistics.Prototypes.Model.Views.Control)element.GetValue(ControlProperty);
        }

        /// <summary>
        /// Sets the<see cref="Container.ControlProperty"/> attached dependency property on the given element.
        /// </summary>
        /// <param name="element">The target element.</param>
        /// <param name="value">The Control that provides layout information.</param>
        public static void SetControl(DependencyObject element, Infragistics.Prototypes.Model.Views.Control value)
        {
            element.SetValue(ControlProperty, value);
        }

        #endregion

        #region Layout

        /// <summary>
        /// Identifies the Layout dependency property.
        /// </summary>
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register("Layout",
            typeof(Layout), typeof(Container), new PropertyMetadata(Layout.None, OnContainerLayoutParameterChanged));

        /// <summary>
        /// Specifies how child elements will be laid out in the container when the container's size changes.
        /// </summary>
        public Layout Layout
        {
            get { return (Layout)GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        /// <summary>
        /// Shared by the attached Control property and the Layout property. It invalidates the
        /// measure of the visual parent: for a child's Control this is the Container, and for a
        /// Container's Layout it is whatever hosts that Container.
        /// </summary>
        private static void OnContainerLayoutParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Does nothing while the element is not yet in the visual tree.
            var parent = VisualTreeHelper.GetParent(d) as UIElement;
            if (parent != null)
                parent.InvalidateMeasure();
        }

        #endregion

        #region Internal

        /// <summary>
        /// Gets the union of the child elements' final bounds from the last measure.
        /// </summary>
        protected Rect DesiredBounds
        {
            get { return _desiredBounds; }
        }

        /// <summary>
        /// Gets or sets the x-offset of the container.
        /// </summary>
        protected int OffsetX { get; set; }

        /// <summary>
        /// Gets or sets the y-offset of the container.
        /// </summary>
        protected int OffsetY { get; set; }

        #endregion

        #endregion

        #region Methods

        #region Public

        #region GetBounds

        /// <summary>
        /// Returns the Bounds value for the specified element.
        /// </summary>
        /// <param name="element">The element to query for the Bounds value.</param>
        public static Prototypes.Model.Primitives.Bounds GetBounds(UIElement element)
        {
            // Returns null when no Control is attached; otherwise the bounds come from
            // BoundsHelper, the same source LoadElement uses for design bounds.
            Prototypes.Model.Views.Control c = GetControl(element);
            if (c == null) return null;

            return BoundsHelper.GetBounds(c);
        }
        #endregion

        #endregion

        #region Protected

        /// <summary>
        /// Measures the container and its child elements.
        /// </summary>
        /// <param name="availableSize">The available size.</param>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Cleared first so that change notifications raised after this pass can request
            // another measure.
            _invalidated = false;
            Point designSizeDelta;
            Size designSize = GetDesignSize(out designSizeDelta);
            // The second test is true when the design parent's actual width is zero, since the
            // delta is actual minus design width. For example, design width 800 and actual width 0
            // give delta −800.
            if (designSize.Width == 0 || designSize.Width == -designSizeDelta.X)
            {
                // Without a design size the layout cannot be computed, so the panel reports no
                // size and ArrangeOverride will skip its children.
                _validMeasure = false;
                return new Size(0, 0);
            }

            // After this, each dimension is either a finite size the panel must fill or infinity,
            // meaning the size should be taken from the children.
            availableSize = CalculateDesiredSize(availableSize);

            // Loads element info and updates final bounds
            CalculateLayout(designSizeDelta);

            // Measure elements
            _desiredBounds = Rect.Empty;
            Size result = new Size(0, 0);
            // Elements measured with a constraint in LoadElement (auto width or height) are
            // skipped by Measure; the rest are measured at their final size.
            for (int i = 0; i < _elementCount; i++)
            {
                ElementInfo element = _elements[i];
                if (element != null)
                {
                    element.Measure();

                    // For an unbounded dimension the panel grows to the farthest child edge. For
                    // example, children ending at x = 120 and x = 300 give a desired width of 300.
                    if (Double.IsPositiveInfinity(availableSize.Width))
                        result.Width = Math.Max(result.Width, element.FinalRight);
                    if (Double.IsPositiveInfinity(availableSize.Height))
                        result.Height = Math.Max(result.Height, element.FinalBottom);

                    // Rect.Empty cannot be unioned in place, so the first child's bounds start the
                    // union.
                    if (_desiredBounds.IsEmpty)
                        _desiredBounds = element.FinalBounds;
                    else _desiredBounds.Union(element.FinalBounds);
                }
            }

            // Only now may ArrangeOverride use the final rectangles computed above.
            _validMeasure = true;
            return new Size(Double.IsPositiveInfinity(availableSize.Width) ? result.Width : availableSize.Width,
                Double.IsPositiveInfinity(availableSize.Height) ? result.Height : availableSize.Height);
        }

        /// <summary>
        /// Arranges the container and its child elements.
        /// </summary>
        /// <param name="finalSize">The size that this <see cref="Container"/> object should use to arrange its child elements.</param>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Positions come from the last measure; when it was abandoned, children keep their
            // previous arrangement.
            if (_validMeasure)
            {
                for (int i = 0; i < _elementCount; i++)
                {
                    ElementInfo element = _elements[i];
                    if (element != null)
                        element.ArrangeOverride();
                }
            }
            // The panel always takes the whole size offered, whatever the children cover.
            return finalSize;
        }

        #endregion

        #region Private

        /// <summary>
        /// A dimension keeps the available size only when Layout includes the matching Width or
        /// Height flag and that size is finite. For example, with Layout.Width and 400 × 300
        /// available, the result is 400 × infinity, so the height will come from the children.
        /// </summary>
        private Size CalculateDesiredSize(Size availableSize)
        {
            double width;
            double height;

            var layout = this.Layout;

            if (layout.HasFlag(Layout.Width))
            {
                if (!Double.IsInfinity(availableSize.Width))
                    width = availableSize.Width;
                else
                    width = Double.PositiveInfinity;
            }
            else
                width = Double.PositiveInfinity;
            if (layout.HasFlag(Layout.Height))
            {
                if (!Double.IsInfinity(availableSize.Height))
                    height = availableSize.Height;
                else
                    height = Double.PositiveInfinity;
            }
            else
                height = Double.PositiveInfinity;

            return new Size(width, height);
        }

        /// <summary>
        /// Walks up the visual tree and stops at the first ViewContentPanel. Its view content is
        /// the design parent, and the content's ContentWidth and ContentHeight are the design size.
        /// </summary>
        private Size GetDesignSize(out Point designSizeDelta)
        {
            for (var p = VisualTreeHelper.GetParent(this) as FrameworkElement; p != null; p = VisualTreeHelper.GetParent(p) as FrameworkElement)
            {
                var viewContentPanel = p as ViewContentPanel;
                if (viewContentPanel != null)
                {
                    var viewContent = viewContentPanel.GetViewContent();
                    return SetDesignParentAndCalculateDesignSize(viewContent,
                        viewContent.ContentWidth, viewContent.ContentHeight, out designSizeDelta);
                }
            }

            // Design size is not defined
            designSizeDelta = new Point(0, 0);
            // With no such ancestor the zero width makes MeasureOverride return an empty size.
            return new Size(0, 0);
        }

        /// <summary>
        /// Moves the SizeChanged subscription to a new design parent, so resizing it triggers a new
        /// measure of this panel.
        /// </summary>
        private Size SetDesignParentAndCalculateDesignSize(FrameworkElement designParent,
            double designWidth, double designHeight, out Point designSizeDelta)
        {
            if (_designParent != designParent)
            {
                if (_designParent != null && _registeredToParent)
                {
                    _designParent.SizeChanged -= OnDesignParentSizeChanged;
                    _registeredToParent = false;
                }

                _designParent = designParent;
                _designParent.SizeChanged += OnDesignParentSizeChanged;
                _registeredToParent = true;
            }

            // Delta is actual minus design size. For example, content designed at 800 × 600 shown
            // in a 1000 × 550 parent gives dx = 200 and dy = −50.
            designSizeDelta = new Point(designParent.ActualWidth - designWidth, designParent.ActualHeight - designHeight);
            return new Size(designWidth, designHeight);
        }

        private void OnDesignParentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            InvalidateMeasure();
        }

        /// <summary>
        /// Final bounds are recomputed only when LoadElements reports a change; otherwise the
        /// rectangles from the previous pass are reused.
        /// </summary>
        private void CalculateLayout(Point designSizeDelta)
        {
            // The delta is truncated to whole pixels before being applied.
            if (LoadElements(designSizeDelta))
                AdjustElements((int)designSizeDelta.X, (int)designSizeDelta.Y);
        }

        /// <summary>
        /// Synchronizes _elements with Children and returns true when any element changed, the
        /// child count changed, or the size delta differs from the last layout.
        /// </summary>
        private bool LoadElements(Point designSizeDelta)
        {
            var children = Children;
            int i;
            // When the array must grow, every old ElementInfo is reset and the array is replaced,
            // so each child gets a fresh ElementInfo below.
            if (_elements == null || _elements.Length < children.Count)
            {
                if (_elements != null)
                {
                    for (i = 0; i < _elements.Length; i++)
                    {
                        ElementInfo elementInfo = _elements[i];
                        if (elementInfo != null)
                            elementInfo.Reset();
                    }
                }
                _elements = new ElementInfo[children.Count];
            }
            else if (_elements.Length > children.Count)
            {
                // When children were removed, the surplus slots are released so their event
                // handlers are detached.
                for (i = children.Count; i < _elements.Length; i++)
                {
                    ElementInfo elementInfo = _elements[i];
                    if (elementInfo != null)
                    {
                        elementInfo.Reset();
                        _elements[i] = null;
                    }
                }
            }

            bool invalidate = false;
            for (var index = 0; index < children.Count; index++)
            {
                var child = children[index] as FrameworkElement;
                ElementInfo elementInfo = _elements[index];
                // Children without an attached Control lose any ElementInfo left in their slot,
                // which also counts as a change.
                if (child != null && GetControl(child) != null)
                {
                    if (elementInfo == null)
                    {
                        elementInfo = new ElementInfo(this);
                        _elements[index] = elementInfo;
                    }
                    // LoadElement returns true only when the element, Control, layout, snap
                    // target, design bounds or measured auto size changed.
                    if (elementInfo.LoadElement(child))
                        invalidate = true;
                }
                else if (elementInfo != null)
                {
                    elementInfo.Reset();
                    _elements[index] = null;
                    invalidate = true;
                }
            }
            if (invalidate || _elementCount != children.Count || _layoutDesignSizeDelta != designSizeDelta)
            {
                _elementCount = children.Count;
                _layoutDesignSizeDelta = designSizeDelta;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Elements are processed in child order, but an element that snaps to another first makes
        /// its target compute its own bounds.
        /// </summary>
        private void AdjustElements(int dx, int dy)
        {
            for (int i = 0; i < _elementCount; i++)
            {
                ElementInfo element = _elements[i];
                if (element != null)
                    element.AdjustElement(dx, dy, _elements);
            }
        }

        #endregion

        #region Events

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // We need to re-calculate the final size/position if the mesure is not valid,
            // which happens when executing within a grid when the grid is being resized
            if (!_validMeasure)
                InvalidateMeasure();
            UpdateClip();
        }

        /// <summary>
        /// With no design parent yet (first load, or after Unloaded cleared it) a measure is needed
        /// to find one; otherwise the dropped subscription is restored.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_designParent == null)
                InvalidateMeasure();
            else if (!_registeredToParent)
            {
                _designParent.SizeChanged += OnDesignParentSizeChanged;
                _registeredToParent = true;
            }
        }

        /// <summary>
        /// Detaches from the design parent and resets every ElementInfo so no handlers stay
        /// attached to elements or Controls; the next measure rebuilds all of them.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_designParent != null && _registeredToParent)
            {
                _designParent.SizeChanged -= OnDesignParentSizeChanged;
                _registeredToParent = false;
            }
            _designParent = null;

            if (_elements != null)
            {
                for (int i = 0; i < _elements.Length; i++)
                {
                    ElementInfo elementInfo = _elements[i];
                    if (elementInfo != null)
                    {
                        elementInfo.Reset();
                        _elements[i] = null;
                    }
                }
                _elements = null;
            }
        }

        #endregion

        #region Utility

        private void UpdateClip()
        {
            // The clip rectangle always matches the current actual size and is rebuilt on every
            // size change.
            Clip = ClipToContainer ? new RectangleGeometry { Rect = new Rect(0, 0, ActualWidth, ActualHeight) } : null;
        }

        #endregion

        #endregion

        #region Nested

        /// <summary>
        /// Per-pass progress of one element. LoadElement resets it to None, and the flags stop an
        /// element from being measured twice or having its bounds computed twice in one pass.
        /// </summary>
        [Flags]
        private enum ElementState
        {
            None = 0,
            Measured = 1,
            FinalBoundsCalculated = 2
        }

        /// <summary>
        /// Layout data for one child: its model Control, layout flags, snap target Id, design
        /// bounds and the final integer rectangle computed from them. It also forwards change
        /// notifications to its parent Container.
        /// </summary>
        private class ElementInfo
        {
            /// <summary>
            /// Marker passed as the initial cycle-detection pointer; it is never loaded with an
            /// element and its parent is null.
            /// </summary>
            private static readonly ElementInfo _Start = new ElementInfo(null);

            private readonly Container _parent;
            private FrameworkElement _element;
            private Model.Views.Control _control;
            private Layout _layout;
            private string _snapTo;
            private Bounds _designBounds;
            private Size _desiredSize;
            private int _finalLeft;
            private int _finalTop;
            private int _finalWidth;
            private int _finalHeight;
            private ElementState _state;

            public ElementInfo(Container parent)
            {
                _parent = parent;
            }

            public int FinalRight
            {
                get { return _finalLeft + _finalWidth; }
            }

            public int FinalBottom
            {
                get { return _finalTop + _finalHeight; }
            }

            public Rect FinalBounds
            {
                get { return new Rect(_finalLeft, _finalTop, _finalWidth, _finalHeight); }
            }

            /// <summary>
            /// Reads the Control's layout, snap target and design bounds from the model. When width
            /// or height is automatic, the element is measured first so its desired size can stand
            /// in for the missing dimension.
            /// </summary>
            public bool LoadElement(FrameworkElement element)
            {
                var c = GetControl(element);
                if (c != null)
                {
                    var layout = Model.Views.Panel.GetLayout(c);
                    string snapTo = Model.Views.Panel.GetSnapTo(c);
                    _state = ElementState.None;

                    Bounds designBounds = BoundsHelper.GetBounds(c);
                    bool measuredDesiredSize = false;
                    if (designBounds == null)
                    {
                        // Elements without design bounds are laid out from a zero rectangle at the
                        // origin.
                        designBounds = Bounds.Create(0, 0, 0, 0);
                    }
                    else if (designBounds.AutoWidth || designBounds.AutoHeight)
                    {
                        // An automatic dimension is constrained only by its maximum, and
                        // Int32.MaxValue means unbounded. For example, auto width with MaxWidth
                        // 250 and fixed height 40 measures at 250 × 40.
                        double width = !designBounds.AutoWidth ? designBounds.Width : (designBounds.MaxWidth == Int32.MaxValue ? Double.PositiveInfinity : designBounds.MaxWidth);
                        double height = !designBounds.AutoHeight ? designBounds.Height : (designBounds.MaxHeight == Int32.MaxValue ? Double.PositiveInfinity : designBounds.MaxHeight);
                        element.Measure(new Size(width, height));
                        // Marks the element as measured so Container.MeasureOverride will not
                        // measure it again at its final size.
                        _state = ElementState.Measured;
                        Size desiredSize = element.DesiredSize;
                        // A changed desired size counts as a change because final widths and
                        // heights are derived from it.
                        if (desiredSize != _desiredSize)
                        {
                            measuredDesiredSize = true;
                            _desiredSize = desiredSize;
                        }

                        // We need to use the designs top-left for the element's bounds;
                        //  we don't currently support specifying margin for an element as
                        //  we need a more robust way of determining margin (user shouldn't need
                        //  to apply it manually).
                        var groupContainer = element as GroupContainer;
                        if (groupContainer != null)
                        {
                            var desiredBounds = groupContainer.DesiredBounds;
                            if (!desiredBounds.IsEmpty)
                            {
                                // For a nested GroupContainer, the design bounds are moved to the
                                // top-left of the bounds its children occupy.
                                designBounds = designBounds.Move((int)desiredBounds.X, (int)desiredBounds.Y);
                            }
                        }
                    }

                    if (_element != element || _control != c || measuredDesiredSize || _layout != layout || _snapTo != snapTo || _designBounds != designBounds)
                    {
                        // Detaches handlers from any previous element and Control before attaching
                        // to the new ones, so each is subscribed once.
                        Reset();
                        _element = element;
                        var notifier = _element as IExplicitUpdateNotifier;
                        if (notifier != null)
                            notifier.VisualUpdated += OnVisualUpdated;
                        _control = c;
                        _control.PropertyChanged += OnControlPropertyChanged;
                        _layout = layout;
                        _snapTo = snapTo;
                        _designBounds = designBounds;
                        return true;
                    }
                }
                else
                    Reset();
                return false;
            }

            /// <summary>
            /// Detaches both event handlers and drops the element and Control; layout, snap target
            /// and bounds are kept until the next load.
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
            /// Measures at the final size unless LoadElement already measured the element under its
            /// auto-size constraint.
            /// </summary>
            public void Measure()
            {
                if ((_state & ElementState.Measured) != 0)
                    return;
                _element.Measure(new Size(_finalWidth, _finalHeight));
                _state |= ElementState.Measured;
            }

            public void ArrangeOverride()
            {
                // The parent's OffsetX and OffsetY shift every child by the same amount at arrange
                // time without changing the computed layout.
                _element.Arrange(new Rect(_parent.OffsetX + _finalLeft, _parent.OffsetY + _finalTop, _finalWidth, _finalHeight));
            }

            public void AdjustElement(int dx, int dy, ElementInfo[] elements)
            {
                // Each call starts cycle detection fresh from the marker.
                AdjustElement(dx, dy, elements, _Start);
            }

            /// <summary>
            /// Linear search for the first element whose Control Id equals the snap target; a null
            /// or empty target, or one with no match, gives null.
            /// </summary>
            private static ElementInfo GetSnapToTarget(string snapTo, ElementInfo[] elements)
            {
                if (String.IsNullOrEmpty(snapTo))
                    return null;
                for (int i = 0; i < elements.Length; i++)
                {
                    if (elements[i] != null && elements[i]._control != null && elements[i]._control.Id == snapTo)
                        return elements[i];
                }
                return null;
            }

            /// <summary>
            /// Bounds are computed once per pass; a later call, including one made through another
            /// element's snap chain, returns at once.
            /// </summary>
            private void AdjustElement(int dx, int dy, ElementInfo[] elements, ElementInfo monitor)
            {
                if ((_state & ElementState.FinalBoundsCalculated) == 0)
                {
                    if (String.IsNullOrEmpty(_snapTo))
                        AdjustElementWithoutSnapTo(dx, dy);
                    else
                        AdjustElementWithSnapTo(dx, dy, elements, monitor);

                    _state |= ElementState.FinalBoundsCalculated;
                }
            }

            /// <summary>
            /// Returns this element's snap target and advances the hare two links along the chain
            /// per call, while the recursion advances one link. If the hare lands on the current
            /// element the chain loops. For example, A snapping to B and B snapping to A: from A
            /// the hare moves to B and then to A, which is A itself, so an ArgumentException is
            /// thrown. A self-snap is caught the same way.
            /// </summary>
            private ElementInfo NextSnapToTarget(ElementInfo[] elements, ref ElementInfo hare)
            {
                ElementInfo hasSnapTo = GetSnapToTarget(_snapTo, elements);
                if (hasSnapTo == null)
                {
                    hare = _Start;
                    return null;
                }
                // The hare already ran off the end of the chain, so no cycle is possible from
                // here.
                if (hare == null)
                    return hasSnapTo;
                if (hare == _Start)
                    hare = hasSnapTo;
                else
                {
                    hare = GetSnapToTarget(hare._snapTo, elements);
                    if (hare == null)
                        return hasSnapTo;
                }
                hare = GetSnapToTarget(hare._snapTo, elements);
                if (hare == this)
                    throw new ArgumentException(SR.SnapToCycleDetected);
                return hasSnapTo;
            }

            /// <summary>
            /// Uses the same _invalidated flag as OnControlPropertyChanged, so a burst of updates
            /// triggers one pair of InvalidateMeasure calls per pass.
            /// </summary>
            private void OnVisualUpdated(object sender, EventArgs e)
            {
                if (!_parent._invalidated)
                {
                    _parent._invalidated = true;
                    _parent._designParent.InvalidateMeasure();
                    _parent.InvalidateMeasure();
                }
            }

            private void OnControlPropertyChanged(object sender, DataPropertyChangedEventArgs e)
            {
                // Id changes matter because snap targets are matched by Control.Id; other
                // properties owned by Model.Views.Panel also trigger relayout, while other Control
                // changes are ignored.
                if (e.Property == Model.Views.ViewElement.IdProperty || e.Property.OwnerDataType == Model.Views.Panel.DataTypeInstance)
                {
                    if (!_parent._invalidated)
                    {
                        _parent._invalidated = true;
                        _parent._designParent.InvalidateMeasure();
                        _parent.InvalidateMeasure();
                    }
                }
            }

            /// <summary>
            /// Places this element relative to how far its snap target moved or grew from its own
            /// design bounds. An Id with no matching element falls back to the plain layout.
            /// </summary>
            private void AdjustElementWithSnapTo(int dx, int dy, ElementInfo[] elements, ElementInfo monitor)
            {
                ElementInfo hasSnapTo = NextSnapToTarget(elements, ref monitor);
                if (hasSnapTo == null)
                {
                    AdjustElementWithoutSnapTo(dx, dy);
                    return;
                }

                // Ensure that the element that is being snapped to has a valid design and final layout
                hasSnapTo.AdjustElement(dx, dy, elements, monitor);

                // Automatic widths use the size measured in LoadElement instead of the design
                // width.
                int bw = _designBounds.AutoWidth ? (int)_desiredSize.Width : _designBounds.Width;
                // Target lies wholly to the left: this element moves by the shift of the target's
                // right edge. For example, target design right 100 and final right 140 give offset
                // 40, so design left 120 becomes 160; with Layout.Width and dx 60, width becomes
                // bw + 20, keeping the right edge tied to the panel.
                if (hasSnapTo._designBounds.Right < _designBounds.Left)
                {
                    int offset = hasSnapTo._finalLeft + hasSnapTo._finalWidth - hasSnapTo._designBounds.Right;
                    switch (_layout & (Layout)HorizontalLayout)
                    {
                        case Layout.Width:
                            _finalLeft = _designBounds.Left + offset;
                            _finalWidth = _designBounds.FitWidth(bw + dx - offset);
                            break;
                        default:
                            _finalLeft = _designBounds.Left + offset;
                            _finalWidth = _designBounds.FitWidth(bw);
                            break;
                    }
                }
                else
                {
                    // Otherwise the offset is how far the target's left edge moved. With
                    // Layout.Width this element keeps its left edge and widens by that offset;
                    // otherwise it moves by it, and for automatic widths the right edge stays
                    // aligned by adding the design width minus the measured width.
                    int offset = hasSnapTo._finalLeft - hasSnapTo._designBounds.Left;
                    switch (_layout & (Layout)HorizontalLayout)
                    {
                        case Layout.Width:
                            _finalLeft = _designBounds.Left;
                            _finalWidth = _designBounds.FitWidth(bw + offset);
                            break;
                        default:
                            _finalLeft = _designBounds.Left + (_designBounds.Width - bw) + offset;
                            _finalWidth = _designBounds.FitWidth(bw);
                            break;
                    }
                }

                int bh = _designBounds.AutoHeight ? (int)_desiredSize.Height : _designBounds.Height;
                // Same rules as the horizontal case, applied to top, bottom and height.
                if (hasSnapTo._designBounds.Bottom < _designBounds.Top)
                {
                    int offset = hasSnapTo._finalTop + hasSnapTo._finalHeight - hasSnapTo._designBounds.Bottom;
                    switch (_layout & (Layout) VerticalLayout)
                    {
                        case Layout.Height:
                            _finalTop = _designBounds.Top + offset;
                            _finalHeight = _designBounds.FitHeight(bh + dy - offset);
                            break;
                        default:
                            _finalTop = _designBounds.Top + offset;
                            _finalHeight = _designBounds.FitHeight(bh);
                            break;
                    }
                }
                else
                {
                    int offset = hasSnapTo._finalTop - hasSnapTo._designBounds.Top;
                    switch (_layout & (Layout)VerticalLayout)
                    {
                        case Layout.Height:
                            _finalTop = _designBounds.Top;
                            _finalHeight = _designBounds.FitHeight(bh + offset);
                            break;
                        default:
                            _finalTop = _designBounds.Top + offset;
                            _finalHeight = _designBounds.FitHeight(bh);
                            break;
                    }
                }
            }

            /// <summary>
            /// Applies the panel size delta by layout flag. For example, design left 10, width 100
            /// and dx 40 give left 50 for Left, left 30 for CenterX, and left 10 with width passed
            /// as 140 for Width; with no flag the design bounds are kept.
            /// </summary>
            private void AdjustElementWithoutSnapTo(int dx, int dy)
            {
                int bw = _designBounds.AutoWidth ? (int)_desiredSize.Width : _designBounds.Width;
                switch (_layout & (Layout)HorizontalLayout)
                {
                    case Layout.Left:
                        _finalLeft = _designBounds.Left + dx;
                        _finalWidth = _designBounds.FitWidth(bw);
                        break;
                    case Layout.CenterX:
                        // Integer division halves the delta toward zero, so dx 41 moves the
                        // element by 20.
                        _finalLeft = _designBounds.Left + (dx / 2);
                        _finalWidth = _designBounds.FitWidth(bw);
                        break;
                    case Layout.Width:
                        _finalLeft = _designBounds.Left;
                        _finalWidth = _designBounds.FitWidth(bw + dx);
                        break;
                    default:
                        _finalLeft = _designBounds.Left;
                        _finalWidth = _designBounds.FitWidth(bw);
                        break;
                }

                // Vertical counterpart: Bottom moves by dy, CenterY by half of dy, Height grows by
                // dy, and anything else keeps the design top and height.
                int bh = _designBounds.AutoHeight ? (int)_desiredSize.Height : _designBounds.Height;
                switch (_layout & (Layout)VerticalLayout)
                {
                    case Layout.Bottom:
                        _finalTop = _designBounds.Top + dy;
                        _finalHeight = _designBounds.FitHeight(bh);
                        break;
                    case Layout.CenterY:
                        _finalTop = _designBounds.Top + (dy / 2);
                        _finalHeight = _designBounds.FitHeight(bh);
                        break;
                    case Layout.Height:
                        _finalTop = _designBounds.Top;
                        _finalHeight = _designBounds.FitHeight(bh + dy);
                        break;
                    default:
                        _finalTop = _designBounds.Top;
                        _finalHeight = _designBounds.FitHeight(bh);
                        break;
                }
            }
        }

        #endregion
    }
}
