/*
 * Lays out child elements on a Bootstrap-style column grid by handing measurement to a
 * BootstrapContainerModel. The model calls back through the nested ChildrenCollection for each
 * child's span, offset, visibility, margin and desired size, and reports each placement through
 * SetBounds. MeasureOverride fills the per-child rectangles, and ArrangeOverride then places
 * children at those stored rectangles, so measure must run before arrange. Gutter, column count
 * and form factor come from a BootstrapContainer that is the direct visual parent; without one,
 * built-in defaults apply and the row measures as zero size. VisualUpdated is raised after every
 * arrange pass.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using ModelSize = System.Windows.Size;
using ModelThickness = System.Windows.Thickness;

namespace Infragistics.Prototypes.Controls.Bootstrap
{
    public class BootstrapRow : Panel, IBootstrapContainer, IExplicitUpdateNotifier
    {
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register("Padding", typeof(Thickness), typeof(BootstrapRow), new PropertyMetadata(new Thickness(0, 0, 0, 0), OnPaddingChanged));
        public static readonly DependencyProperty ClipToContainerProperty = DependencyProperty.Register("ClipToContainer", typeof(bool), typeof(BootstrapRow), new PropertyMetadata(true, OnClipChanged));

        /// <summary>
        /// Adapter handed to the model as its view of this panel's Children; it writes results back
        /// into _measures.
        /// </summary>
        private readonly ChildrenCollection _collection;
        private BootstrapContainer _parent;
        /// <summary>
        /// Arrange rectangle per child index, written by ChildrenCollection.SetBounds during
        /// measure and read by index in ArrangeOverride. It only grows, so it can be longer than
        /// Children.
        /// </summary>
        private Rect[] _measures;
        /// <summary>
        /// Size produced by the last measure; it is returned from both layout overrides and also
        /// sets the clip rectangle.
        /// </summary>
        private Size _size;
        private BootstrapContainerModel _model;
        private EventHandler _visualUpdated;

        public BootstrapRow()
        {
            // A non-null brush, even a transparent one, lets WPF hit-test the whole panel area and
            // not just the children.
            Background = new SolidColorBrush(Colors.Transparent);
            _collection = new ChildrenCollection(this);
            _model = new BootstrapContainerModel();
            // These defaults (12 columns, 30 gutter) apply only while no BootstrapContainer parent
            // is found.
            _model.Columns = 12;
            _model.Gutter = 30;
            // Picks up the dependency property's default thickness at construction; later changes
            // reach the model through OnPaddingChanged.
            _model.Padding = Padding.ToModel();
        }

        public Thickness Padding
        {
            get { return (Thickness)this.GetValue(PaddingProperty); }
            set { this.SetValue(PaddingProperty, value); }
        }

        public bool ClipToContainer
        {
            get { return (bool)this.GetValue(ClipToContainerProperty); }
            set { this.SetValue(ClipToContainerProperty, value); }
        }

        /// <summary>
        /// A parent container's gutter always wins over the model's value, so rows inside one
        /// container share its spacing.
        /// </summary>
        internal int Gutter
        {
            get
            {
                if (_parent == null)
                    return _model.Gutter;

                return _parent.Gutter;
            }
        }

        internal int Columns
        {
            get
            {
                if (_parent == null)
                    return _model.Columns;

                return _parent.Columns;
            }
        }

        /// <summary>
        /// Span, offset and visibility lookups use this form factor, so an unparented row always
        /// resolves them for Tiny.
        /// </summary>
        public BootstrapFormFactor GetFormFactor()
        {
            if (_parent != null)
                return _parent.GetFormFactor();

            return BootstrapFormFactor.Tiny;
        }

        void IBootstrapContainer.InvalidateMeasure()
        {
            InvalidateMeasure();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // The parent is looked up again on every measure, and only a direct visual parent
            // counts. Gutter, Columns and GetFormFactor all depend on this cached value.
            _parent = VisualTreeHelper.GetParent(this) as BootstrapContainer;
            if (_parent != null)
            {
                // Because _parent is non-null here, these getters return the parent's values,
                // which copies the container's grid settings into the model.
                _model.Gutter = Gutter;
                _model.Columns = Columns;

                var parentSize = _parent.GetTargetSize(availableSize).ToModel();
                // Must come before _model.Measure, because the model's SetBounds callbacks index
                // into _measures.
                AllocateChildrenMeasures(_collection.Count);
                var size = _model.Measure(parentSize, _collection).ToNative();

                // This goes beyond normal row measuring, but it allows for a more...viperish behavior, where we 
                // can respect our layout height.
                if(!double.IsNaN(Height))
                    size = new Size(size.Width, Height);

                // Kept so ArrangeOverride can return the same size it reported here.
                _size = size;
            }
            else
            {
                // Without a container the row collapses to 0×0. The buffer is still sized so
                // ArrangeOverride can index every child.
                _size = new Size(0, 0);
                AllocateChildrenMeasures(_collection.Count);
            }

            UpdateClip();
            return _size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // finalSize is ignored, and children go exactly where measure put them. _measures must
            // be at least as long as Children, which the last measure guarantees.
            for (int i = 0; i < Children.Count; i++)
            {
                var child = Children[i];
                child.Arrange(_measures[i]);
            }

            // Raised after the children are arranged, so a listener such as Container can request
            // another layout pass that reflects this row's new size.
            NotifyVisualUpdated();
            return _size;
        }

        #region Private Methods

        private static void OnClipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BootstrapRow)d).UpdateClip();
        }

        private static void OnPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var row = (BootstrapRow)d;
            row._model.Padding = ((Thickness)e.NewValue).ToModel();
            row.InvalidateMeasure();
        }

        private void AllocateChildrenMeasures(int childrenCount)
        {
            // Example: it grows from 3 to 5 slots when two children are added, but stays at 5 when
            // one is removed. The extra slot is then never read.
            if (_measures == null || childrenCount > _measures.Length)
                _measures = new Rect[childrenCount];
        }

        private void UpdateClip()
        {
            // Size.IsEmpty is true only for Size.Empty, so a 0×0 row still gets a zero-area clip.
            if (_size.IsEmpty)
                return;

            if (ClipToContainer)
                Clip = new RectangleGeometry { Rect = new Rect(0, 0, _size.Width, _size.Height) };
            else
                Clip = null;
        }

        #endregion

        #region IExplicitUpdateNotifier

        private void NotifyVisualUpdated()
        {
            if (_visualUpdated != null)
                _visualUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds and removes handlers without a lock. Each pass combines the delegate it read with
        /// the handler, then swaps it in only if the field still holds that read. If another thread
        /// changed the field in between, CompareExchange returns that newer value and the loop
        /// retries with it.
        /// </summary>
        public event EventHandler VisualUpdated
        {
            add { 
                EventHandler handler = _visualUpdated;
                EventHandler assumed;
                do {
                 assumed = handler;
                 EventHandler newHandler = (EventHandler)Delegate.Combine(assumed, value);
                 handler = System.Threading.Interlocked.CompareExchange(ref _visualUpdated, newHandler, assumed);
                } while (handler != assumed);
            }
            remove { 
                 EventHandler handler = _visualUpdated;
                EventHandler assumed;
                do {
                 assumed = handler;
                 EventHandler newHandler = (EventHandler)Delegate.Remove(assumed, value);
                 handler = System.Threading.Interlocked.CompareExchange(ref _visualUpdated, newHandler, assumed);
                } while (handler != assumed);}
        }

        #endregion

        #region ChildrenCollection

        /// <summary>
        /// Exposes the row's Children to the layout model by index. Every index refers to the same
        /// position in Children and in _measures.
        /// </summary>
        class ChildrenCollection : IBootstrapChildrenCollection
        {
            private readonly BootstrapRow _container;
            private readonly UIElementCollection _children;
            /// <summary>
            /// Resolved once on first use of Parent and then kept, unlike the row's own _parent,
            /// which is re-read on every measure.
            /// </summary>
            private BootstrapContainer _parent;

            public ChildrenCollection(BootstrapRow container)
            {
                _container = container;
                _children = _container.Children;
            }

            public int Count { get { return _children.Count; } }

            private BootstrapContainer Parent
            {
                get
                {
                    if (_parent == null)
                        _parent = VisualTreeHelper.GetParent(_container) as BootstrapContainer;

                    return _parent;
                }
            }

            /// <summary>
            /// A child counts as visible when ShowHiddenElements is set on the row. Otherwise its
            /// form-factor visibility must resolve to Visibile, and a null lookup falls back to
            /// Visibile, so children with no setting are shown.
            /// </summary>
            public bool IsVisible(int index)
            {
                var child = _container.Children[index];
                // Check if IsVisible property was set
                return BootstrapContainer.GetShowHiddenElements(_container) || GetPropertyValue<BootstrapVisibility>(index, BootstrapContainer.VisibilityProperties, BootstrapVisibility.Default, BootstrapVisibility.Visibile) == BootstrapVisibility.Visibile;
            }

            /// <summary>
            /// A null lookup gives 12, which is the full width at the default column count.
            /// </summary>
            public int GetSpan(int index)
            {
                return GetPropertyValue<int>(index, BootstrapContainer.SpanProperties, -1, 12);
            }

            /// <summary>
            /// A null lookup gives 0, so children start at their natural column.
            /// </summary>
            public int GetOffset(int index)
            {
                return GetPropertyValue<int>(index, BootstrapContainer.OffsetProperties, -1, 0);
            }

            /// <summary>
            /// Every child must be a FrameworkElement, because the cast result is used directly to
            /// read Margin.
            /// </summary>
            public ModelThickness GetMargin(int index)
            {
                var child = _container.Children[index];
                var element = child as FrameworkElement;
                return element.Margin.ToModel();
            }

            public ModelSize Measure(int index, ModelSize availableSize)
            {
                var child = _children[index];
                child.Measure(availableSize.ToNative());
                return child.DesiredSize.ToModel();
            }

            public bool IsRow(int index)
            {
                return _children[index] is BootstrapRow;
            }

            /// <summary>
            /// Only a Control or a nested BootstrapContainer receives the padding; other child
            /// types are left as they are.
            /// </summary>
            public void SetPadding(int index, ModelThickness padding)
            {
                var child = _children[index];
                var control = child as Control;
                if(control != null)
                    control.Padding = padding.ToNative();
                else
                {
                    var nested = child as BootstrapContainer;
                    if (nested != null)
                        nested.Padding = padding.ToNative();
                }
            }

            #region Measurement

            /// <summary>
            /// Any all-zero rectangle collapses the child; anything else makes it Visible. Example:
            /// SetBounds(2, 0, 0, 0, 0) collapses child 2, while SetBounds(2, 0, 0, 100, 0) keeps
            /// it visible.
            /// </summary>
            public void SetBounds(int index, double x, double y, double width, double height)
            {
                _container._measures[index] = new Rect(x, y, width, height);
                 _container.Children[index].Visibility = x == 0 && y == 0 && width == 0 && height == 0 ? Visibility.Collapsed : Visibility.Visible;
            }

            #endregion

            #region Helpers

            /// <summary>
            /// Resolves a per-form-factor attached value for the child using the row's current form
            /// factor. A null result becomes defaultValue before the unboxing cast to T.
            /// </summary>
            private T GetPropertyValue<T>(int index, DependencyProperty[] properties, T unsetValue, T defaultValue)
            {
                var value = BootstrapContainer.GetFormFactorSpecificProperty(_children[index], _container.GetFormFactor(), properties, unsetValue);
                return (T)(value ?? defaultValue);
            }

            #endregion
        }

        #endregion
    }
}
