/*
 * Lays out a panel's children on a responsive column grid, handing the layout arithmetic to a
 * BootstrapContainerModel. MeasureOverride works out a target size and picks a form factor from
 * the size of a ViewContent ancestor, or from the target size when there is none. It then passes
 * the private ChildrenCollection adapter to the model's Measure, so the model can read each
 * child's span, offset and visibility for that form factor, measure children, set padding and
 * store bounds in _measures. ArrangeOverride places each child in its stored rectangle and raises
 * VisualUpdated. Changing a per-child attached property invalidates the measure of the child's
 * parent container.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Layout = Infragistics.Prototypes.Model.Views.Controls.Layout;
using Primitives = System.Windows;

namespace Infragistics.Prototypes.Controls.Bootstrap
{
    /// <summary>
    /// The Columns, Gutter and Padding dependency properties are copied into _model in the
    /// constructor and again in each property's change callback, so the model always works from the
    /// current values.
    /// </summary>
    public class BootstrapContainer : Panel, IBootstrapContainer, IContainerControl, IExplicitUpdateNotifier
    {
        #region Structure

        /// <summary>
        /// Gives the layout model index-based access to the owning container's Children. Every
        /// per-child setting is resolved against the container's current _formFactor, so these
        /// reads are only meaningful after UpdateFormFactor has run in the same measure pass.
        /// </summary>
        private class ChildrenCollection : IBootstrapChildrenCollection
        {
            private readonly BootstrapContainer _container;

            public ChildrenCollection(BootstrapContainer container)
            {
                _container = container;
            }

            #region IBootstrapChildrenCollection

            public int Count
            {
                get { return _container.Children.Count; }
            }

            /// <summary>
            /// ShowHiddenElements read from the container itself overrides everything. Otherwise
            /// the visibility is taken from the current form factor or the nearest smaller one that
            /// is set. When nothing is set, it counts as visible.
            /// </summary>
            public bool IsVisible(int index)
            {
                var child = _container.Children[index];

                if (GetShowHiddenElements(_container))
                    return true;

                var visibility = GetPropertyValue(index, VisibilityProperties,
                    BootstrapVisibility.Default, defaultValue: BootstrapVisibility.Visibile);

                return visibility == BootstrapVisibility.Visibile;
            }

            /// <summary>
            /// -1 marks a slot as unset. If no slot up to the current form factor is set, the child
            /// spans the full 12 columns.
            /// </summary>
            public int GetSpan(int index)
            {
                return GetPropertyValue(index, SpanProperties, unsetValue: -1, defaultValue: 12);
            }

            public int GetSpan(UIElement child)
            {
                return GetPropertyValue(child, SpanProperties, unsetValue: -1, defaultValue: 12);
            }

            /// <summary>
            /// Same fallback as the span, but an offset that is never set resolves to 0.
            /// </summary>
            public int GetOffset(int index)
            {
                return GetPropertyValue(index, OffsetProperties, unsetValue: -1, defaultValue: 0);
            }

            public int GetOffset(UIElement child)
            {
                return GetPropertyValue(child, OffsetProperties, unsetValue: -1, defaultValue: 0);
            }

            public BootstrapVisibility GetVisibility(UIElement child)
            {
                var value = GetPropertyValue(child, VisibilityProperties,
                    unsetValue: BootstrapVisibility.Default, defaultValue: BootstrapVisibility.Visibile);

                return value;
            }

            /// <summary>
            /// Converts the child's WPF Margin into the model's Thickness type, so the child is
            /// used as a FrameworkElement here.
            /// </summary>
            public Primitives.Thickness GetMargin(int index)
            {
                var child = _container.Children[index];

                var frameworkElement = child as FrameworkElement;

                return frameworkElement.Margin.ToModel();
            }

            /// <summary>
            /// Measures the real child with the model's size converted to WPF, then returns its
            /// DesiredSize converted back to the model's type.
            /// </summary>
            public Primitives.Size Measure(int index, Primitives.Size availableSize)
            {
                var child = _container.Children[index];
                child.Measure(availableSize.ToNative());

                return child.DesiredSize.ToModel();
            }

            /// <summary>
            /// Rows are recognised only by type: a child counts as a row only if it is a
            /// BootstrapRow.
            /// </summary>
            public bool IsRow(int index)
            {
                var child = _container.Children[index];
                return child is BootstrapRow;
            }

            /// <summary>
            /// Gutter padding is pushed to children only when SupportsGutter is set. Controls get
            /// it as Padding. A nested BootstrapContainer gets it through its own Padding property,
            /// whose change callback updates that container's model and invalidates its measure.
            /// Any other element is left unchanged.
            /// </summary>
            public void SetPadding(int index, Primitives.Thickness padding)
            {
                if (!_container.SupportsGutter)
                    return;

                var child = _container.Children[index];
                var control = child as Control;
                if (control != null)
                {
                    control.Padding = padding.ToNative();
                }
                else
                {
                    var container = child as BootstrapContainer;
                    if (container != null)
                        container.Padding = padding.ToNative();
                }
            }

            /// <summary>
            /// Stores the rectangle that ArrangeOverride will use for this index. An all-zero
            /// rectangle also collapses the child, and any other rectangle makes it Visible again.
            /// A child hidden at one form factor therefore reappears once a later pass gives it
            /// real bounds.
            /// </summary>
            public void SetBounds(int index, double x, double y, double width, double height)
            {
                _container._measures[index] = new Rect(x, y, width, height);

                var visibility = x == 0 && y == 0 && width == 0 && height == 0 ? Visibility.Collapsed : Visibility.Visible;

                _container.Children[index].Visibility = visibility;
            }
            #endregion

            #region Private

            /// <summary>
            /// Index-based form that looks up the child and then uses the element overload below.
            /// </summary>
            private T GetPropertyValue<T>(int index, DependencyProperty[] properties, T unsetValue, T defaultValue)
            {
                return GetPropertyValue(_container.Children[index], properties, unsetValue, defaultValue);
            }

            /// <summary>
            /// Returns the first value that differs from unsetValue. When nothing is found, the
            /// null from GetFormFactorSpecificProperty is replaced by defaultValue before the cast
            /// to T.
            /// </summary>
            private T GetPropertyValue<T>(UIElement child, DependencyProperty[] properties, T unsetValue, T defaultValue)
            {
                return (T)(GetFormFactorSpecificProperty(
                    child, _container.FormFactor, properties, unsetValue) ?? defaultValue);
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Minimum measured height for a container that has children (see AdjustToMinHeight).
        /// </summary>
        private const int MinHeightContent = 10;

        /// <summary>
        /// Minimum measured height for a container with no children, so it keeps a visible area.
        /// </summary>
        private const int MinHeightNoContent = 100;

        /// <summary>
        /// Per-form-factor visibility set on children. Default means unset, and any change asks the
        /// child's visual parent container to re-measure.
        /// </summary>
        public static readonly DependencyProperty VisibilityXsProperty =
           DependencyProperty.RegisterAttached("VisibilityXs", typeof(BootstrapVisibility), typeof(BootstrapContainer),
               new PropertyMetadata(BootstrapVisibility.Default, OnVisibilityChanged));

        public static readonly DependencyProperty VisibilitySmProperty =
            DependencyProperty.RegisterAttached("VisibilitySm", typeof(BootstrapVisibility), typeof(BootstrapContainer),
                new PropertyMetadata(BootstrapVisibility.Default, OnVisibilityChanged));

        public static readonly DependencyProperty VisibilityMdProperty =
            DependencyProperty.RegisterAttached("VisibilityMd", typeof(BootstrapVisibility), typeof(BootstrapContainer),
                new PropertyMetadata(BootstrapVisibility.Default, OnVisibilityChanged));

        public static readonly DependencyProperty VisibilityLgProperty =
            DependencyProperty.RegisterAttached("VisibilityLg", typeof(BootstrapVisibility), typeof(BootstrapContainer),
                new PropertyMetadata(BootstrapVisibility.Default, OnVisibilityChanged));
        /// <summary>
        /// The order runs from smallest to largest form factor. GetFormFactorSpecificProperty
        /// relies on this order to fall back from the current form factor to smaller ones.
        /// </summary>
        public static readonly DependencyProperty[] VisibilityProperties = new[]
        {
            VisibilityXsProperty,
            VisibilitySmProperty,
            VisibilityMdProperty,
            VisibilityLgProperty,
        };

        /// <summary>
        /// Per-form-factor column span set on children. -1 means unset, and values below -1 are
        /// rejected in OnSpanChanged.
        /// </summary>
        public static readonly DependencyProperty SpanXsProperty =
            DependencyProperty.RegisterAttached("SpanXs", typeof(int), typeof(BootstrapContainer),
                new PropertyMetadata(-1, OnSpanChanged));

        public static readonly DependencyProperty SpanSmProperty =
            DependencyProperty.RegisterAttached("SpanSm", typeof(int), typeof(BootstrapContainer),
                new PropertyMetadata(-1, OnSpanChanged));

        public static readonly DependencyProperty SpanMdProperty =
            DependencyProperty.RegisterAttached("SpanMd", typeof(int), typeof(BootstrapContainer),
                new PropertyMetadata(-1, OnSpanChanged));

        public static readonly DependencyProperty SpanLgProperty =
            DependencyProperty.RegisterAttached("SpanLg", typeof(int), typeof(BootstrapContainer),
                new PropertyMetadata(-1, OnSpanChanged));

        /// <summary>
        /// Ordered Xs to Lg, like VisibilityProperties, so the form factor index selects the
        /// matching slot.
        /// </summary>
        public static readonly DependencyProperty[] SpanProperties = new[]
        {
            SpanXsProperty,
            SpanSmProperty,
            SpanMdProperty,
            SpanLgProperty,
        };

        /// <summary>
        /// Per-form-factor column offset set on children. -1 means unset, following the same rules
        /// as the span properties.
        /// </summary>
        public static readonly DependencyProperty OffsetXsProperty =
            DependencyProperty.RegisterAttached("OffsetXs", typeof(int), typeof(BootstrapContainer),
                new PropertyMetadata(-1, OnOffsetChanged));

        public static readonly DependencyProperty OffsetSmProperty =
            DependencyProperty.RegisterAttached("OffsetSm", typeof(int), typeof(BootstrapContainer),
                new PropertyMetadata(-1, OnOffsetChanged));

        public static readonly DependencyProperty OffsetMdProperty =
            DependencyProperty.RegisterAttached("OffsetMd", typeof(int), typeof(BootstrapContainer),
                new PropertyMetadata(-1, OnOffsetChanged));

        public static readonly DependencyProperty OffsetLgProperty =
            DependencyProperty.RegisterAttached("OffsetLg", typeof(int), typeof(BootstrapContainer),
                new PropertyMetadata(-1, OnOffsetChanged));

        /// <summary>
        /// Ordered Xs to Lg so the fallback search walks from the current form factor down to Xs.
        /// </summary>
        public static readonly DependencyProperty[] OffsetProperties = new[]
        {
            OffsetXsProperty,
            OffsetSmProperty,
            OffsetMdProperty,
            OffsetLgProperty,
        };

        /// <summary>
        /// Number of grid columns, 12 by default. Zero is accepted and negative values throw.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register("Columns", typeof(int), typeof(BootstrapContainer),
                new PropertyMetadata(12, OnColumnsChanged));

        /// <summary>
        /// Gutter width, 30 by default. It is forwarded to the model, and negative values throw.
        /// </summary>
        public static readonly DependencyProperty GutterProperty =
            DependencyProperty.Register("Gutter", typeof(int), typeof(BootstrapContainer),
                new PropertyMetadata(30, OnGutterChanged));

        /// <summary>
        /// Inner padding of the container. It is converted to the model's Thickness type on every
        /// change.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register("Padding", typeof(Thickness), typeof(BootstrapContainer),
                new PropertyMetadata(new Thickness(0, 0, 0, 0), OnPaddingChanged));

        /// <summary>
        /// When true, UpdateClip clips rendering to the last measured size.
        /// </summary>
        public static readonly DependencyProperty ClipToContainerProperty =
            DependencyProperty.Register("ClipToContainer", typeof(bool), typeof(BootstrapContainer),
                new PropertyMetadata(true, OnClipChanged));

        /// <summary>
        /// Attached, so it can be set on any element. A change only invalidates the measure of the
        /// element it was set on, which must be a FrameworkElement.
        /// </summary>
        public static readonly DependencyProperty ShowHiddenElementsProperty =
            DependencyProperty.RegisterAttached("ShowHiddenElements", typeof(bool), typeof(BootstrapContainer),
                new PropertyMetadata(false, OnShowHiddenElementsChanged));

        /// <summary>
        /// Does the grid arithmetic for measuring and for the width and span estimates.
        /// </summary>
        private readonly BootstrapContainerModel _model;

        private readonly ChildrenCollection _childrenCollection;

        /// <summary>
        /// Recomputed at the start of every measure pass and read by ChildrenCollection during that
        /// pass.
        /// </summary>
        private BootstrapFormFactor _formFactor;

        /// <summary>
        /// One rectangle per child, indexed like Children. It is filled by SetBounds during measure
        /// and read by ArrangeOverride. The array only grows, so it can be longer than Children.
        /// </summary>
        private Rect[] _measures;

        /// <summary>
        /// Size returned by the last MeasureOverride, including the minimum-height adjustment.
        /// UpdateClip uses it.
        /// </summary>
        private Size _size;

        /// <summary>
        /// A transparent brush, unlike a null background, lets the panel receive hit tests over its
        /// whole area. The model is seeded by hand because change callbacks do not fire for default
        /// values.
        /// </summary>
        public BootstrapContainer()
        {
            Background = new SolidColorBrush(Colors.Transparent);

            _childrenCollection = new ChildrenCollection(this);

            _model = new BootstrapContainerModel();
            _model.Gutter = Gutter;
            _model.Columns = Columns;
            _model.Padding = Padding.ToModel();
        }

        public static bool GetShowHiddenElements(DependencyObject obj)
        {
            return (bool)obj.GetValue(ShowHiddenElementsProperty);
        }

        public static void SetShowHiddenElements(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowHiddenElementsProperty, value);
        }

        public static void SetVisibilityXs(DependencyObject obj, BootstrapVisibility value)
        {
            obj.SetValue(VisibilityXsProperty, value);
        }

        public static BootstrapVisibility GetVisibilityXs(DependencyObject obj)
        {
            return (BootstrapVisibility)obj.GetValue(VisibilityXsProperty);
        }

        public static void SetVisibilitySm(DependencyObject obj, BootstrapVisibility value)
        {
            obj.SetValue(VisibilitySmProperty, value);
        }

        public static BootstrapVisibility GetVisibilitySm(DependencyObject obj)
        {
            return (BootstrapVisibility)obj.GetValue(VisibilitySmProperty);
        }

        public static BootstrapVisibility GetVisibilityMd(DependencyObject obj)
        {
            return (BootstrapVisibility)obj.GetValue(VisibilityMdProperty);
        }

        public static void SetVisibilityMd(DependencyObject obj, BootstrapVisibility value)
        {
            obj.SetValue(VisibilityMdProperty, value);
        }

        public static void SetVisibilityLg(DependencyObject obj, BootstrapVisibility value)
        {
            obj.SetValue(VisibilityLgProperty, value);
        }

        public static BootstrapVisibility GetVisibilityLg(DependencyObject obj)
        {
            return (BootstrapVisibility)obj.GetValue(VisibilityLgProperty);
        }

        public static int GetSpanXs(DependencyObject obj)
        {
            return (int)obj.GetValue(SpanXsProperty);
        }

        public static void SetSpanXs(DependencyObject obj, int value)
        {
            obj.SetValue(SpanXsProperty, value);
        }

        public static int GetSpanSm(DependencyObject obj)
        {
            return (int)obj.GetValue(SpanSmProperty);
        }

        public static void SetSpanSm(DependencyObject obj, int value)
        {
            obj.SetValue(SpanSmProperty, value);
        }

        public static int GetSpanMd(DependencyObject obj)
        {
            return (int)obj.GetValue(SpanMdProperty);
        }

        public static void SetSpanMd(DependencyObject obj, int value)
        {
            obj.SetValue(SpanMdProperty, value);
        }

        public static int GetSpanLg(DependencyObject obj)
        {
            return (int)obj.GetValue(SpanLgProperty);
        }

        public static void SetSpanLg(DependencyObject obj, int value)
        {
            obj.SetValue(SpanLgProperty, value);
        }

        public static void SetOffsetXs(DependencyObject obj, int value)
        {
            obj.SetValue(OffsetXsProperty, value);
        }

        public static int GetOffsetXs(DependencyObject obj)
        {
            return (int)obj.GetValue(OffsetXsProperty);
        }

        public static void SetOffsetSm(DependencyObject obj, int value)
        {
            obj.SetValue(OffsetSmProperty, value);
        }

        public static int GetOffsetSm(DependencyObject obj)
        {
            return (int)obj.GetValue(OffsetSmProperty);
        }

        public static int GetOffsetMd(DependencyObject obj)
        {
            return (int)obj.GetValue(OffsetMdProperty);
        }

        public static void SetOffsetMd(DependencyObject obj, int value)
        {
            obj.SetValue(OffsetMdProperty, value);
        }

        public static void SetOffsetLg(DependencyObject obj, int value)
        {
            obj.SetValue(OffsetLgProperty, value);
        }

        public static int GetOffsetLg(DependencyObject obj)
        {
            return (int)obj.GetValue(OffsetLgProperty);
        }

        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public int Gutter
        {
            get { return (int)GetValue(GutterProperty); }
            set { SetValue(GutterProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        public bool ClipToContainer
        {
            get { return (bool)GetValue(ClipToContainerProperty); }
            set { SetValue(ClipToContainerProperty, value); }
        }

        public bool SupportsGutter { get; set; }

        /// <summary>
        /// Uses ActualWidth and ActualHeight, so the estimate reflects the last completed layout.
        /// Before the first layout both are 0.
        /// </summary>
        public int EstimateColumnSpan(double width, bool considerContainerPadding = true, bool considerContainerGutter = true)
        {
            return _model.EstimateColumnSpan(
                new Primitives.Size(ActualWidth, ActualHeight), width, considerContainerPadding, considerContainerGutter);
        }

        /// <summary>
        /// The reverse of EstimateColumnSpan: turns a span into a width against the current actual
        /// size, with the same options for including padding and gutter.
        /// </summary>
        public double CalculateWidth(int columnSpan, bool considerContainerPadding = true, bool considerContainerGutter = true)
        {
            return _model.CalculateWidth(
                new Primitives.Size(ActualWidth, ActualHeight), columnSpan, considerContainerPadding, considerContainerGutter);
        }

        /// <summary>
        /// Resolves the span the child would get at the current form factor, falling back to
        /// smaller form factors and then to 12.
        /// </summary>
        public int GetActualColumnSpan(UIElement child)
        {
            return _childrenCollection.GetSpan(child);
        }

        /// <summary>
        /// Resolves the child's offset at the current form factor, falling back to smaller form
        /// factors and then to 0.
        /// </summary>
        public int GetActualOffset(UIElement child)
        {
            return _childrenCollection.GetOffset(child);
        }

        /// <summary>
        /// Unlike IsVisible, this ignores ShowHiddenElements and returns the resolved setting
        /// itself.
        /// </summary>
        public BootstrapVisibility GetActualVisibility(UIElement child)
        {
            return _childrenCollection.GetVisibility(child);
        }

        private BootstrapContainerModel Model
        {
            get { return _model; }
        }

        private BootstrapFormFactor FormFactor
        {
            get { return _formFactor; }
        }

        /// <summary>
        /// Returns the form factor chosen in the most recent measure pass.
        /// </summary>
        public BootstrapFormFactor GetFormFactor()
        {
            return _formFactor;
        }

        /// <summary>
        /// Called by InvalidateParentContainer when a child's attached property changes. Besides
        /// scheduling a new measure, it raises VisualUpdated straight away.
        /// </summary>
        void IBootstrapContainer.InvalidateMeasure()
        {
            InvalidateMeasure();

            NotifyVisualUpdated();
        }

        private static void OnShowHiddenElementsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var container = (FrameworkElement)d;
            container.InvalidateMeasure();
        }

        /// <summary>
        /// Reapplies or removes the clip using the last measured size, without a new layout pass.
        /// </summary>
        private static void OnClipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var container = (BootstrapContainer)d;
            container.UpdateClip();
        }

        /// <summary>
        /// Visibility needs no validation, so it only triggers re-layout of the parent container.
        /// </summary>
        private static void OnVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InvalidateParentContainer(d);
        }

        /// <summary>
        /// Accepts -1 (unset) and any value of 0 or more.
        /// </summary>
        private static void OnSpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var value = (int)e.NewValue;
            if (value < -1)
                throw new ArgumentOutOfRangeException("Span", "Span must be >= 0 or -1 to unset the value.");

            InvalidateParentContainer(d);
        }

        /// <summary>
        /// Same rule as the span: -1 means unset, and anything lower throws.
        /// </summary>
        private static void OnOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var value = (int)e.NewValue;
            if (value < -1)
                throw new ArgumentOutOfRangeException("Offset", "Offset must be >= 0 or -1 to unset the value.");

            InvalidateParentContainer(d);
        }

        /// <summary>
        /// The model is updated before the measure is invalidated, so the next pass uses the new
        /// column count.
        /// </summary>
        private static void OnColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var value = (int)e.NewValue;
            if(value < 0)
                throw new ArgumentOutOfRangeException("Columns", "Columns must be >= 0");

            var container = (BootstrapContainer)d;
            container._model.Columns = (int)e.NewValue;

            container.InvalidateMeasure();
        }

        /// <summary>
        /// Like Columns, the new gutter goes into the model before the re-measure is requested.
        /// </summary>
        private static void OnGutterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var value = (int)e.NewValue;
            if (value < 0)
                throw new ArgumentOutOfRangeException("Gutter", "Gutter must be >= 0");

            var container = (BootstrapContainer)d;
            container._model.Gutter = (int)e.NewValue;

            container.InvalidateMeasure();
        }

        /// <summary>
        /// Converts the WPF Thickness to the model's type before storing it in the model.
        /// </summary>
        private static void OnPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var container = (BootstrapContainer)d;
            container._model.Padding = ((Thickness)e.NewValue).ToModel();

            container.InvalidateMeasure();
        }

        /// <summary>
        /// Looks only at the immediate visual parent. If the element is not yet in the tree, or its
        /// parent is not an IBootstrapContainer, nothing happens.
        /// </summary>
        private static void InvalidateParentContainer(DependencyObject d)
        {
            var visualParent = VisualTreeHelper.GetParent(d) as IBootstrapContainer;
            if (visualParent != null)
                visualParent.InvalidateMeasure();
        }

        /// <summary>
        /// Raised after every arrange pass and whenever a child's attached property forces
        /// re-layout through IBootstrapContainer.InvalidateMeasure.
        /// </summary>
        public event EventHandler VisualUpdated;

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed on another
        /// thread cannot cause a null call.
        /// </summary>
        private void NotifyVisualUpdated()
        {
            var handler = VisualUpdated;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #region IContainerControl

        /// <summary>
        /// Always reports a grid layout, and assignments are ignored.
        /// </summary>
        Layout IContainerControl.Layout
        {
            get { return Layout.Grid; }
            set { }
        }

        UIElementCollection IContainerControl.Children
        {
            get { return Children; }
        }

        /// <summary>
        /// Scrolling offsets are fixed at zero, and assignments are ignored.
        /// </summary>
        int IContainerControl.HorizontalOffset
        {
            get { return 0; }
            set { }
        }

        int IContainerControl.VerticalOffset
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// The container does not clip its children, and assignments are ignored.
        /// </summary>
        bool IContainerControl.ClipToContainer
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Exposes the panel's own TransformToVisual through the interface.
        /// </summary>
        GeneralTransform IContainerControl.TransformToVisual(UIElement d)
        {
            return TransformToVisual(d);
        }

        #endregion

        #region Internal

        /// <summary>
        /// The form factor's integer value is used directly as an index into the property array.
        /// The search walks down to index 0 and returns the first value that differs from
        /// unsetValue. For example, at index 2 with SpanMd and SpanSm at -1 and SpanXs at 6, the
        /// result is 6. It returns null if nothing is set or the index is at or past the array
        /// length.
        /// </summary>
        internal static object GetFormFactorSpecificProperty(
            UIElement element, BootstrapFormFactor formFactor, DependencyProperty[] properties, object unsetValue)
        {
            var index = (int)formFactor;

            if (index < properties.Length)
            {
                for (var i = index; i >= 0; i--)
                {
                    var property = properties[i];
                    var value = element.GetValue(property);
                    if (!Equals(value, unsetValue))
                        return value;
                }
            }

            return null;
        }

        /// <summary>
        /// An infinite available width, as inside a scroll viewer, is replaced by the width of the
        /// nearest rendered ancestor, or 0 if there is none. The height is passed through unchanged
        /// and may still be infinite.
        /// </summary>
        internal Size GetTargetSize(Size availableSize)
        {
            var parentSize = GetParentSize();
            var width = double.IsPositiveInfinity(availableSize.Width) ? parentSize.Width : availableSize.Width;

            return new Size(width, availableSize.Height);
        }

        #endregion

        #region Private

        /// <summary>
        /// An explicit Height always wins. Otherwise an empty container is raised to at least 100
        /// and a non-empty one to at least 10. For example, with no children a measured height of 0
        /// becomes 100, and with children a height of 4 becomes 10.
        /// </summary>
        private Size AdjustToMinHeight(Size size, Size availableSize)
        {
            if (!double.IsNaN(Height))
                return new Size(size.Width, Height);

            if (size.Height < MinHeightNoContent && Children.Count == 0)
                return new Size(size.Width, MinHeightNoContent);

            if (size.Height < MinHeightContent)
                return new Size(size.Width, MinHeightContent);

            return size;
        }

        /// <summary>
        /// The content size of a ViewContent ancestor, when one is found, decides the form factor
        /// instead of the container's own target size. This lets nested containers switch
        /// breakpoints together.
        /// </summary>
        private void UpdateFormFactor(Size targetSize)
        {
            var viewContentSize = targetSize;

            var viewContent = GetViewContent();

            if (viewContent != null)
                viewContentSize = new Size(viewContent.ContentWidth, viewContent.ContentHeight);

            _formFactor = BootstrapContainerModel.GetFormFactor(viewContentSize.ToModel());
        }

        /// <summary>
        /// The clip rectangle starts at the panel origin and uses the last measured size, so
        /// anything drawn beyond that size is hidden while clipping is enabled.
        /// </summary>
        private void UpdateClip()
        {
            if (_size.IsEmpty) 
                return;

            if (ClipToContainer)
            {
                Clip = new RectangleGeometry
                {
                    Rect = new Rect(0, 0, _size.Width, _size.Height)
                };
            }
            else
            {
                Clip = null;
            }
        }

       
        /// <summary>
        /// Takes the last ViewContent produced by FindVisualAncestors, or null when there is none.
        /// </summary>
        private ViewContent GetViewContent()
        {
            return this.FindVisualAncestors().OfType<ViewContent>().LastOrDefault();
        }

        /// <summary>
        /// A new, zeroed array is made only when there are more children than slots. With fewer
        /// children the old array and its stale trailing entries are kept.
        /// </summary>
        private void AllocateChildrenMeasures(int childrenCount)
        {
            if (_measures == null || childrenCount > _measures.Length)
            {
                _measures = new Rect[childrenCount];
            }
        }

        /// <summary>
        /// Falls back to a zero size when no ancestor has been rendered yet.
        /// </summary>
        private Size GetParentSize()
        {
            var parent = GetRenderedParent();
            if (parent != null)
                return new Size(parent.ActualWidth, parent.ActualHeight);

            return new Size(0.0, 0.0);
        }

        /// <summary>
        /// Walks up the visual tree and skips ancestors that are not FrameworkElements or have no
        /// actual width and height yet. It returns the first one with a nonzero width or height.
        /// </summary>
        private FrameworkElement GetRenderedParent()
        {
            var parent = (DependencyObject)this;

            while ((parent = VisualTreeHelper.GetParent(parent)) != null)
            {
                var frameworkElement = parent as FrameworkElement;
                if (frameworkElement != null)
                {
                    if (frameworkElement.ActualWidth > 0 || frameworkElement.ActualHeight > 0)
                        return frameworkElement;
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        /// The order matters. The form factor must be set before the model reads span, offset and
        /// visibility through ChildrenCollection. _measures must be large enough before the model
        /// calls SetBounds by index.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var targetSize = GetTargetSize(availableSize);

            UpdateFormFactor(targetSize);

            AllocateChildrenMeasures(_childrenCollection.Count);

            // The model measures the children through _childrenCollection and records their
            // rectangles. The result is in model units and converted back before the height
            // adjustment.
            var size = _model.Measure(targetSize.ToModel(), _childrenCollection); 
            
            _size = AdjustToMinHeight(size.ToNative(), targetSize);

            // The clip is refreshed here because the measured size may have changed.
            UpdateClip();

            return _size;
        }

        /// <summary>
        /// Positions children only from the rectangles recorded in the last measure pass, whatever
        /// finalSize is, and then reports finalSize unchanged.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            var childrenCount = Children.Count;

            for (int i = 0; i < childrenCount; i++)
            {
                var child = Children[i];
                child.Arrange(_measures[i]);
            }

            NotifyVisualUpdated();

            return finalSize;
        }
    }

    /// <summary>
    /// Helpers for finding the BootstrapContainer that belongs to a visual wrapper or to a layout
    /// model object.
    /// </summary>
    public static class BootstrapContainerExtensions
    {
        /// <summary>
        /// Unwraps a ScrollableContainer to its inner Container. Otherwise it casts the control
        /// itself, returning null when neither is a BootstrapContainer.
        /// </summary>
        public static BootstrapContainer FromScrollableContainer(this UIElement control)
        {
            if (control != null)
            {
                var scrollableContainer = control as ScrollableContainer;
                if (scrollableContainer != null)
                    return scrollableContainer.Container as BootstrapContainer;

                return control as BootstrapContainer;
            }
            return null;
        }

        /// <summary>
        /// Maps a model object to the visual of the element that hosts its grid. A box maps through
        /// its Content, a row through its parent and a column through its grandparent. The result
        /// is null for other model types or when the visual is not a BootstrapContainer.
        /// </summary>
        public static BootstrapContainer TopFromModel(this DataObject bootrapControl, Func<DataObject, UIElement> toVisual)
        {
            var box = bootrapControl as BootstrapBox;
            if (box != null)
            {
                return toVisual(box.Content) as BootstrapContainer;
            }

            var row = bootrapControl as Row;
            if (row != null)
            {
                return toVisual(row.ParentElement) as BootstrapContainer;
            }

            var column = bootrapControl as Column;
            if (column != null)
            {
                return toVisual(column.ParentElement.ParentElement) as BootstrapContainer;
            }

            return null;
        }
    }
}
